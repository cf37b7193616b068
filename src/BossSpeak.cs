using UnityEngine;

/// <summary>
/// One line of level dialogue: Level is the point, Left 1 puts the speaker on the left.
/// </summary>
[System.Serializable]
public class BossSpeak
{
    public int Level;
    public int TypeId;
    public int Left;
    public string Desc;
    public string Icon;
}
