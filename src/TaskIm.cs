/*
 * Task subtype that adds plot, target and prop id fields.
 */
using UnityEngine;

[System.Serializable]
public class TaskIm : Task
{
    public int TaskPlot;
    public int TaskTarget;
    public int TaskPropId;

}
