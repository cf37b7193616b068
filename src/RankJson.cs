/*
 * Serializable wrapper pairing a 64-bit time with a list of Rank entries.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class RankJson
{
    public System.Int64 time;
    public List<Rank> rankList;
}
