using UnityEngine;

/// <summary>
/// One guide step. "0" in a string field means none; NextUI "1" means a dialogue.
/// </summary>
[System.Serializable]
public class Mask
{
    public int Type;
    public string NextUI;
    public string ButPath;
    public string Desc;
    public string Icon;
    public string Reward;
}
