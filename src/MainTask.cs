using UnityEngine;

/// <summary>
/// Main task record. Unlike Task, TaskCondition is a number.
/// </summary>
[System.Serializable]
public class MainTask
{
    public int TaskId;
    public int TaskType;
    public string TaskTitle;
    public string TaskDesc;
    public string TaskDetail;
    public int TaskCondition;
    public string TaskReward;
}
