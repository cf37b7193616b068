using UnityEngine;

/// <summary>
/// Task subtype that adds no fields of its own, only a distinct type.
/// </summary>
[System.Serializable]
public class TaskOm : Task
{
}
