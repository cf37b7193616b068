using System;
using UnityEngine;

/// <summary>
/// Saved check-in record. The time field is 64-bit to hold large time values.
/// </summary>
[Serializable]
public class CheckInJson
{
    public int id;
    public long time;
    public int propid;
    public int num;
}
