/*
 * Grants a task reward locally and saves it. Send takes a task ID. While the task is Normal it
 * gives the one-time reward; otherwise it gives a video reward while vedioCount is below the
 * config's VedioCount. It also reports an event chosen by the task's first condition. In every
 * case the task and task list are committed and saved, and the promise resolves with the
 * RewardData. GetReward turns paired item and count lists into reward entries, opening boxes and
 * sending activity points to task progress.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using RSG;
using UnityEngine;

public class GetTaskRewardCmd : MsgCmd
{
    public GetTaskRewardCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "api/doSgin";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();
        
        // args[0] must be a boxed int task ID.
        int taskId = (int)args[0];
        TaskInfo taskInfo = app.appData.taskData.GetTaskById(taskId);
        RewardData rewardData = null;
        if (taskInfo.state == (int)TaskState.Normal)
        {
            // 获取一次性奖励
            int getType = taskInfo.config.Type == TaskType.Active ? 1 : 0;
            // Active-type tasks get getType 1 and all others 0. The first claim moves the task to
            // Rewarded, so every later claim takes the video branch.
            rewardData = GetReward(taskInfo.config.Rewards, taskInfo.config.RewardNums,0,getType);
            taskInfo.state = (int)TaskState.Rewarded;
            //新增打点：
            switch(taskInfo.config.Conditions[0])
            {
                case TaskConditionType.Daily_Login:
                    app.cpsSystem.EventRequest("16002", "1");
                    break;
                case TaskConditionType.Daily_Battle_Win:
                    app.cpsSystem.EventRequest("16003", "1");
                    break;
                case TaskConditionType.Daily_Total_Kill:
                    app.cpsSystem.EventRequest("16004", "1");
                    break;
                case TaskConditionType.Daily_Combo_Kill:
                    app.cpsSystem.EventRequest("16005", "1");
                    break;
                case TaskConditionType.Daily_Use_Skill_Count:
                    app.cpsSystem.EventRequest("16006", "1");
                    break;
                case TaskConditionType.Daily_New_Merge:
                    app.cpsSystem.EventRequest("16007", "1");
                    break;
                case TaskConditionType.Daily_Merge_Count:
                    app.cpsSystem.EventRequest("16008", "1");
                    break;
                case TaskConditionType.Daily_Equip:
                    app.cpsSystem.EventRequest("16009", "1");
                    break;
                case TaskConditionType.Daily_Active:
                    // Daily_Active tasks share one condition, so tasks 9, 10 and 11 are told apart
                    // by config ID; other IDs report nothing.
                    if (taskInfo.config.ID == 9)
                    {
                        app.cpsSystem.EventRequest("16010", "1");
                    }
                    else if (taskInfo.config.ID == 10)
                    {
                        app.cpsSystem.EventRequest("16011", "1");
                    }
                    else if (taskInfo.config.ID == 11)
                    {
                        app.cpsSystem.EventRequest("16012", "1");
                    }
                    break;
                default:
                    break;

            }
        }
        else if (taskInfo.vedioCount < taskInfo.config.VedioCount)
        {
            // 获取重复奖励
            rewardData = GetReward(taskInfo.config.VedioRewards, taskInfo.config.VedioRewardNums,1,0);
            // Video claims are counted against VedioCount. Example: with VedioCount 2, two video
            // claims succeed after the normal claim; a third gets no reward and rewardData stays
            // null.
            taskInfo.vedioCount++;
            //新增打点：
            switch(taskInfo.config.Conditions[0])
            {
                case TaskConditionType.Daily_Login:
                    app.cpsSystem.ExtraRequest("17002", "1");
                    break;
                case TaskConditionType.Daily_Battle_Win:
                    app.cpsSystem.ExtraRequest("17003", "1");
                    break;
                case TaskConditionType.Daily_Total_Kill:
                    app.cpsSystem.ExtraRequest("17004", "1");
                    break;
                case TaskConditionType.Daily_Combo_Kill:
                    app.cpsSystem.ExtraRequest("17005", "1");
                    break;
                case TaskConditionType.Daily_Use_Skill_Count:
                    app.cpsSystem.ExtraRequest("17006", "1");
                    break;
                case TaskConditionType.Daily_New_Merge:
                    app.cpsSystem.ExtraRequest("17007", "1");
                    break;
                case TaskConditionType.Daily_Merge_Count:
                    app.cpsSystem.ExtraRequest("17008", "1");
                    break;
                case TaskConditionType.Daily_Equip:
                    app.cpsSystem.ExtraRequest("17009", "1");
                    break;
                default:
                    break;
            }
        }
        // Saving happens even when no reward was given; in that case the promise resolves with
        // null.
        taskInfo.commit();
        app.appData.taskData.TaskListChange();
        app.appData.taskData.commit();
        new SaveTaskDataCmd(app).Send();
        
        promise.Resolve(rewardData);
        return promise;
    }

    /// <summary>
    /// items and count are paired by index. ID 777 is not granted as an item: its count is added to
    /// currentActive and sent to UpdateTaskCmd as Daily_Active progress.
    /// </summary>
    RewardData GetReward(List<int> items,List<int> count,int rewardType,int getType)
    {
        List<RewardInfo> rewardInfos = new List<RewardInfo>();
        int boxType = 0;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i]== 777)
            {
               app.appData.taskData.currentActive += count[i];
               app.appData.taskData.commit();
               new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Active, 0, count[i]);
            }
            else if (items[i]==1001 || items[i]==1002)// 宝箱
            {
                // Each of the count[i] boxes rolls one level-filtered, weighted BoxConfig per box
                // ID in the item's Param, and picks with ItemId 0 add nothing. Example: count 2
                // with two box IDs gives up to four entries.
                for (int j = 0; j < count[i]; j++)
                {
                    ItemConfig itemConfig = app.configData.itemConfig[items[i]];
                    for (int k = 0; k < itemConfig.Param.Count; k++)
                    {
                        BoxConfig boxConfig = Utils.GetItemByWeight<BoxConfig>(
                            app.configData.boxByBoxIdConfigs[(itemConfig.Param[k])].FindAll(box =>
                            {
                                return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
                            }));
                        if (boxConfig.ItemId != 0)
                        {
                            RewardInfo info = new RewardInfo();
                            info.ItemId = boxConfig.ItemId;
                            info.Count = boxConfig.ItemNum;
                            info.Level = boxConfig.Level;
                            info.Quality = boxConfig.Quality;
                            rewardInfos.Add(info);
                        }
                    }
                }

                // boxType follows the last box item in the list and stays 0 when there is none.
                boxType = items[i] == 1001 ? 1001 : 1002;
            }
            else
            {
                RewardInfo info = new RewardInfo();
                info.ItemId = items[i];
                info.Count = count[i];
                rewardInfos.Add(info);
            }
        }

        return new RewardData()
        {
            rewardType = rewardType,
            getType = getType,
            rewardList = rewardInfos,
            boxType = boxType
        };
    }
}
