/*
 * Advances every task still in Normal state and saves. The args are cast directly to a
 * TaskConditionType and two ints, so they must have exactly those types. Rewarded tasks are
 * skipped, so claiming a task freezes its progress.
 */
using RSG;

/// <summary>
/// 推进每日任务: Send(TaskConditionType 条件, int 参数(获得装备时为品质, 其余为0), int 次数)
/// </summary>
public class UpdateTaskCmd : MsgCmd
{
    public UpdateTaskCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();
        TaskConditionType type = (TaskConditionType)args[0];
        int param = (int)args[1];
        int count = (int)args[2];
        TaskData taskData = app.appData.taskData;
        for (int i = 0; i < taskData.taskInfos.Count; i++)
        {
            TaskInfo taskInfo = taskData.taskInfos[i];
            if (taskInfo.state == (int)TaskState.Normal)
            {
                taskInfo.AddProgress(type, param, count);
                taskInfo.commit();
            }
        }
        taskData.TaskListChange();
        taskData.commit();
        // The save runs on every call, even when no counter moved.
        new SaveTaskDataCmd(app).Send();
        promise.Resolve(null);
        return promise;
    }
}
