using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved main tasks; id is the current task, counted from 1.
/// </summary>
[Serializable]
public class PlayerMainTaskJson
{
    public int id;
    public List<PlayerMainTask> playerMainTaskList;
}
