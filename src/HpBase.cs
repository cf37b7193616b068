using UnityEngine;

/// <summary>
/// Health record filled from configuration data; the next level of a type is HpId + 1.
/// </summary>
[System.Serializable]
public class HpBase
{
    public int HpId;
    public int HpType;
    public int HpLevel;
    public float HpLevelValue;
    public float HpValue;
}
