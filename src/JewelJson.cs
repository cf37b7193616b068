/*
 * Serializable records: a Jewel with type, power and speed, and a list of them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Jewel
{
    public int JewelType;
    public int JewelPower;
    public float JewelSpeed = 0.5f;
}

[System.Serializable]
public class JewelJson
{
    public List<Jewel> JewelList;
}
