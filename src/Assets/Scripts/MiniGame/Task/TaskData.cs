/*
 * Holds the day's task list and active points. A daily reset zeroes every task and the points,
 * then raises TASK_LIST_CHANGE so views refresh.
 */
using System.Collections.Generic;

/// <summary>
/// 每日任务列表和当日活跃度
/// </summary>
public class TaskData : IData
{
    public const string TASK_LIST_CHANGE = "task-list-change";

    public List<TaskInfo> taskInfos = new List<TaskInfo>();
    //当日活跃度
    public int currentActive;

    public TaskInfo GetTaskById(int id)
    {
        // Returns null when no task has this id.
        return taskInfos.Find(task => task.Id == id);
    }

    public void TaskListChange()
    {
        changeProperty(TASK_LIST_CHANGE);
    }

    /// <summary>
    /// 有可领取的任务(红点)
    /// </summary>
    public bool HasCompletedTask()
    {
        // True when at least one task is complete and still in Normal state.
        return taskInfos.Exists(task => task.CanNormalReward());
    }

    /// <summary>
    /// 每日重置: 进度清零, 状态回到未领取
    /// </summary>
    public void Reset()
    {
        currentActive = 0;
        for (int i = 0; i < taskInfos.Count; i++)
        {
            taskInfos[i].Reset();
            taskInfos[i].commit();
        }
        TaskListChange();
        commit();
    }
}
