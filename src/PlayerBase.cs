using UnityEngine;

/// <summary>
/// Player level record filled from configuration data; PlayerId equals the level.
/// </summary>
[System.Serializable]
public class PlayerBase
{
    public int PlayerId;
    public int PlayerLevel;
    public float PlayerExp;
    public int PlayerPropId;
    public int PlayerPropCount;
}
