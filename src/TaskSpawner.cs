/*
 * Tracks progress of the player's immediate, daily and main tasks and saves it through PlayerInfo.
 * It is a lazily created plain singleton, not a component. Each Add method raises a progress
 * count, moves isFinish to 2 when the configured TaskCondition is reached, and then calls the
 * matching PlayerInfo record method.
 */
using System.Collections.Generic;

public class TaskSpawner
{

    private static TaskSpawner _instance = null;
    /// <summary>
    /// 0 means no immediate task is active, and AddTaskIm and _TaskImPropId both check for that.
    /// </summary>
    private int taskImId;

    private List<PlayerTaskOm> taskOm;

    /// <summary>
    /// Created on first access and kept for the whole run, independent of scenes.
    /// </summary>
    public static TaskSpawner spawn
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TaskSpawner();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The setter stores a task id, but the getter returns that task's TaskPropId, or 0 when no id
    /// is set.
    /// </summary>
    public int _TaskImPropId
    {
        get
        {
            if (taskImId == 0)
            {
                return 0;
            }
            else
            {
                TaskIm taskIm = TaskManager.getInstance().GetTaskImById(taskImId);
                return taskIm.TaskPropId;
            }
        }
        set
        {
            taskImId = value;
        }
    }

    /// <summary>
    /// 立即任务算时
    /// </summary>
    /// <param name="num">Number.</param>
    public void AddTaskIm(int num)
    {
        if (taskImId == 0)
        {
            return;
        }
        PlayerTaskIm playerTaskIm = PlayerInfo.Info.GetPlayerTaskImById(taskImId);
        TaskIm taskIm = TaskManager.getInstance().GetTaskImById(taskImId);
        playerTaskIm.num += num;
        // TaskCondition is parsed on every call; for example, a condition of "30" with num rising
        // from 28 by 3 reaches 31 and marks the task 2.
        if (playerTaskIm.num >= int.Parse(taskIm.TaskCondition))
        {
            // States 3 and 0 advance to 2; any other state is left as is, while the count keeps
            // growing.
            if (playerTaskIm.isFinish == 3 || playerTaskIm.isFinish == 0)
            {
                playerTaskIm.isFinish = 2;
            }
        }
        PlayerInfo.Info.RecordPlayerInfoTaskIm();
    }

    /// <summary>
    /// 设置今日任务id数组
    /// </summary>
    public void SetTaskOm()
    {
        if (PlayerInfo.Info.GetPlayer().isOpenTaskOm == 0)
        {
            return;
        }
        // Refreshes the list on every call; when daily tasks are off it returns early and leaves
        // the previous list, which may still be null.
        taskOm = PlayerInfo.Info.GetPlayerTaskOmId();
    }

    /// <summary>
    /// 添加任务的数值在场景内
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="num">Number.</param>
    public void AddTaskOm(int type, float num)
    {
        if (PlayerInfo.Info.GetPlayer().isOpenTaskOm == 0)
        {
            return;
        }
        // Reloading first means the loop sees the current daily task list.
        SetTaskOm();
        for (int i = 0; i < taskOm.Count; i++)
        {
            PlayerTaskOm pOm = taskOm[i];
            if (pOm.type == type)
            {
                AddTaskOm(pOm, num);
            }
        }
    }

    public void AddTaskOm(PlayerTaskOm pOm, float num)
    {
        TaskOm taskOm = TaskManager.getInstance().GetTaskOmById(pOm.id);
        if (taskOm.TaskIsAdd == 0)
        {

            // For non-additive tasks, num is a single measured value: with condition "100", num
            // 120 sets the count to 100 and moves state 3 to 2, while num 80 changes nothing.
            if (num >= float.Parse(taskOm.TaskCondition))
            {
                pOm.num = int.Parse(taskOm.TaskCondition);
                if (pOm.isFinish == 3)
                {
                    pOm.isFinish = 2;
                }
            }
        }
        else
        {
            // The cast truncates, so 2.7 adds 2.
            pOm.num += (int)num;
            if (pOm.num >= int.Parse(taskOm.TaskCondition) && pOm.isFinish == 3)//2为完成未领取，3为未完成未领取，1为完成已领取
            {
                pOm.isFinish = 2;
            }
        }
        PlayerInfo.Info.RecordPlayerInfoTaskOm();
    }

    /// <summary>
    /// 主线任务
    /// </summary>
    public void AddMainTask(int type, int num = 1)
    {
        int mainTaskId = PlayerInfo.Info.GetMainTaskId();
        MainTask mainTask = TaskManager.getInstance().GetMainTaskById(mainTaskId);
        PlayerMainTask playerMainTask = PlayerInfo.Info.GetPlayerMainTask();
        if (playerMainTask.type == type)
        {
            playerMainTask.num += num;
            // Unlike the other task types, isFinish is set to 2 whatever its previous value once
            // the count reaches the condition.
            if (playerMainTask.num >= mainTask.TaskCondition)
            {
                playerMainTask.isFinish = 2;
            }
            PlayerInfo.Info.RecordPlayerInfoMainTask();
        }

    }



}
