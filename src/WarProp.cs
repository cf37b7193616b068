/*
 * Serializable pairing of a prop id with a count.
 */
using UnityEngine;

[System.Serializable]
public class WarProp
{
    public int propId;
    public int propNum;

}
