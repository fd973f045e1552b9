/*
 * Builds the daily task screen. Each Active task's ActiveItem is cloned into the progress bar, and
 * every other task's TaskItem is cloned into the list; each clone is registered as a mediator of
 * the same system. maxActive is the largest first-condition target among Active tasks.
 * OnTaskListChange fills the bar with today's points over maxActive and reruns on every
 * TASK_LIST_CHANGE until DoStop unsubscribes.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日任务界面: 每日任务一行一个, 活跃度任务是进度条上的宝箱
/// </summary>
public class TaskMediator : BaseMediator
{
    public RectTransform adapter;
    public Button BtnClose;
    public GameObject TaskContent;
    public GameObject TaskItem;
    public GameObject ActiveContent;
    public GameObject ActiveItem;
    public Text ActiveTxt;
    public Slider ActiveBar;

    private int maxActive;

    public override IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        app.touchSystem.Regist(BtnClose, OnCloseClick);

        TaskData taskData = app.appData.taskData;
        // Counts Active tasks only; each chest receives its order among them.
        int activeIndex = 0;
        for (int i = 0; i < taskData.taskInfos.Count; i++)
        {
            TaskInfo taskInfo = taskData.taskInfos[i];
            if (taskInfo.config.Type == TaskType.Active)
            {
                GameObject activeObj = Instantiate(ActiveItem, ActiveContent.transform);
                activeObj.SetActive(true);
                var activeItem = activeObj.GetComponent<ActiveItemMediator>();
                system.AddMediator(activeItem);
                activeItem.SetTaskInfo(taskInfo, activeIndex);
                activeIndex++;
                maxActive = Mathf.Max(maxActive, taskInfo.config.ConditionValues[0]);
            }
            else
            {
                GameObject taskObj = Instantiate(TaskItem, TaskContent.transform);
                taskObj.SetActive(true);
                var taskItem = taskObj.GetComponent<TaskItemMediator>();
                system.AddMediator(taskItem);
                taskItem.SetTaskInfo(taskInfo);
            }
        }

        taskData.regist(TaskData.TASK_LIST_CHANGE, OnTaskListChange);
        OnTaskListChange(null);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.appData.taskData.unregist(TaskData.TASK_LIST_CHANGE, OnTaskListChange);
        Destroy(gameObject);
        return base.DoStop();
    }

    void OnTaskListChange(params object[] args)
    {
        int currentActive = app.appData.taskData.currentActive;
        ActiveTxt.text = currentActive.ToString();
        // The fill is clamped at 1 and is 0 when there is no Active task; 45 of 60 gives 0.75 and
        // 80 of 60 gives 1.
        ActiveBar.value = maxActive > 0 ? Mathf.Min(1f, (float)currentActive / maxActive) : 0f;
    }

    void OnCloseClick()
    {
        // Closes by removing the owning system from the stage.
        stage.RemoveBean(system);
    }
}
