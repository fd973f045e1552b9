/*
 * Shows one daily task row. SetTaskInfo fills in the name, active points and first item reward
 * from config, then subscribes to the task's state and progress events, which all redraw through
 * OnStatChange. DoStop unsubscribes, so SetTaskInfo must have run before it or _taskInfo is null.
 * Both buttons end in GetReward, which sends GetTaskRewardCmd, then redraws and opens a
 * RewardSystem.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日任务的一行: 进度, 奖励, 领取和看视频再领
/// </summary>
public class TaskItemMediator : BaseMediator
{
    public Text NameTxt;
    public Text ProTxt;
    public Text ActiveNum;
    public Image RewardIcon;
    public Text RewardNum;
    public GameObject Undone;
    public Button BtnGet;
    public Button BtnVedio;
    public GameObject Finished;
    TaskInfo _taskInfo;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnGet, OnGetClick);
        app.touchSystem.Regist(BtnVedio, OnVedioClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        _taskInfo.unregist(TaskInfo.STATE_CHANGE, OnStatChange);
        _taskInfo.unregist(TaskInfo.PROGRESS_CHANGE, OnStatChange);
        Destroy(gameObject);
        return base.DoStop();
    }

    public void SetTaskInfo(TaskInfo task)
    {
        _taskInfo = task;
        TaskConfig config = _taskInfo.config;
        NameTxt.text = config.Name;

        // 777 是活跃度, 其余是物品
        int active = 0;
        int itemIndex = -1;
        // Every 777 entry adds to the active points, and only the first other entry is shown as
        // the item; rewards [777, 5, 777, 8] give RewardNums[0] + RewardNums[2] points and show
        // item index 1.
        for (int i = 0; i < config.Rewards.Count; i++)
        {
            if (config.Rewards[i] == 777)
            {
                active += config.RewardNums[i];
            }
            else if (itemIndex < 0)
            {
                itemIndex = i;
            }
        }
        ActiveNum.gameObject.SetActive(active > 0);
        ActiveNum.text = "+" + active;
        RewardIcon.gameObject.SetActive(itemIndex >= 0);
        if (itemIndex >= 0)
        {
            ItemConfig itemConfig = app.configData.itemConfig[config.Rewards[itemIndex]];
            RewardIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
            RewardNum.text = config.RewardNums[itemIndex].ToString();
        }

        _taskInfo.regist(TaskInfo.STATE_CHANGE, OnStatChange);
        _taskInfo.regist(TaskInfo.PROGRESS_CHANGE, OnStatChange);
        OnStatChange(null);
    }

    void OnStatChange(params object[] obj)
    {
        // Only the first condition is shown, even when a task has more.
        ProTxt.text = _taskInfo.progress[0] + "/" + _taskInfo.config.ConditionValues[0];
        bool allRewarded = _taskInfo.IsAllRewarded() == 1;
        // For the two TaskState values, exactly one of the four widgets shows: Undone when
        // unfinished, Get when claimable, video when rewarded with video claims left, Finished
        // when all claims are taken.
        Undone.SetActive(_taskInfo.state == (int)TaskState.Normal && _taskInfo.isComplete() == 0);
        BtnGet.gameObject.SetActive(_taskInfo.CanNormalReward());
        BtnVedio.gameObject.SetActive(_taskInfo.state == (int)TaskState.Rewarded && !allRewarded);
        Finished.SetActive(allRewarded);
    }

    private void OnGetClick()
    {
        if (_taskInfo.CanNormalReward())
        {
            GetReward();
        }
    }

    private void OnVedioClick()
    {
        // The test that shows the button is repeated before an ad starts.
        if (_taskInfo.state != (int)TaskState.Rewarded || _taskInfo.IsAllRewarded() == 1)
        {
            return;
        }
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            // The reward is claimed only when the ad reports it played to the end.
            if (isOver)
            {
                GetReward();
            }
        });
    }

    private void GetReward()
    {
        new GetTaskRewardCmd(app)
            .Send(_taskInfo.Id)
            .Then((reward) =>
            {
                // 视频次数变化没有事件, 领完刷新一次
                OnStatChange(null);
                stage.AddSystem(new RewardSystem(reward as RewardData));
            });
    }
}
