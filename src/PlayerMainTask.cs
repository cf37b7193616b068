using UnityEngine;

/// <summary>
/// Saved progress of one main task.
/// </summary>
[System.Serializable]
public class PlayerMainTask
{
    public int id;
    public int type;
    public int num;
    public int isFinish;
}
