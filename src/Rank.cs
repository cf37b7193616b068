/*
 * Serializable rank entry with type, icon, name and integral score.
 */
using UnityEngine;

[System.Serializable]
public class Rank
{
    public int type;
    public string icon;
    public string name;
    public int integral;
}
