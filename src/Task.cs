/*
 * Serializable task definition extended by TaskIm and TaskOm. Its condition and reward are kept as
 * raw strings.
 */
using UnityEngine;


[System.Serializable]
public class Task
{
    public int TaskId;
    public int TaskType;
    public string TaskIconName;
    public int TaskGroup;
    public string TaskName;
    public string TaskTitle;
    public string TaskDesc;
    public string TaskDetail;
    public string TaskCondition;
    public int TaskIsAdd;
    public string TaskReward;

    public Task() { }

}
