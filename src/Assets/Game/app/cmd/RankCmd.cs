/*
 * Two commands manage the leaderboard state in app.appData.rankData. ResetRankDataCmd starts a new
 * ranking period. It zeroes today's per-career kill and win tallies and sets the period start to
 * local midnight. It then sets the reward time from a config offset in minutes, alternates the
 * board type, and refills every board's rows before sorting, numbering and pricing them.
 * SaveRankDataCmd serialises the whole RankData as indented JSON to local storage under the key
 * "rank". Both resolve their promise before returning, so callers' Then handlers run with no
 * delay.
 */
using System;
using Newtonsoft.Json;
using RSG;
using UnityEngine.SceneManagement;

public class ResetRankDataCmd : MsgCmd
{
    public ResetRankDataCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> ret = new Promise<object>();

        // Assigning through the Dictionary indexer adds any missing career key, so after this loop
        // every CareerType has a zero tally.
        foreach (CareerType careerType in Enum.GetValues(typeof(CareerType)))
        {
            app.appData.rankData.TodayKill[careerType] = 0;
            app.appData.rankData.TodayWin[careerType] = 0;
        }
        // Built from year, month and day only, so the time of day is dropped and the period starts
        // at today's local midnight.
        app.appData.rankData.RankTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
            DateTime.Now.Day);
        app.appData.rankData.RewardTime = app.appData.rankData.RankTime +
                                          TimeSpan.FromMinutes(app.configData.gameConfig[66].Value);
        // Alternates the active board type with n % 2 + 1: a value of 1 becomes 2 and 2 becomes 1.
        // Any other value is also mapped into 1 or 2.
        app.appData.rankData.RankType = (RankType) ((int) (app.appData.rankData.RankType) % 2 + 1);
        app.appData.rankData.LastUpdateTime = app.appData.rankData.RankTime;
        foreach (RankType rankType in Enum.GetValues(typeof(RankType)))
        {
            // Throws KeyNotFoundException if a RankType or career has no list, so every board must
            // already exist before a reset.
            var rankByType = app.appData.rankData.rankByType[rankType];
            foreach (CareerType careerType in Enum.GetValues(typeof(CareerType)))
            {
                var aiList =
                    app.configData.rankAIConfigs.FindAll(cfg => cfg.Type == rankType);
                // Names are used in list order and index advances only on AI rows, so the nth AI
                // row on a board gets names[n].
                var names = RandomString.getRandomNames(20);
                var RankInfos = rankByType[careerType];
                var index = 0;
                for (var i = 0; i < RankInfos.Count; i++)
                {
                    var rank = RankInfos[i];
                    // A non-zero AIConfigID marks an AI competitor. A row with 0 is reset to the
                    // player's own empty state at the player's current Dan.
                    if (rank.AIConfigID != 0)
                    {
                        var config = Utils.GetItemByWeight(aiList);
                        rank.config = config;
                        // Dan window is the user's Dan plus or minus 2, with a floor of 1. With
                        // Dan 2 the bounds passed are 1 and 4, and with Dan 5 they are 3 and 7.
                        var minDan = app.appData.userInfo.Dan - 2 <= 0 ? 1 : app.appData.userInfo.Dan - 2;
                        rank.Dan = Utils.CountRoundRandom(minDan, app.appData.userInfo.Dan + 2);
                        rank.InitParam = Utils.GetRandomInList(rank.config.InitParam);
                        // Both counters start from the same random value, so the AI row has a
                        // score whichever board type it is sorted by.
                        rank.WinCount = rank.InitParam;
                        rank.KillCount = rank.InitParam;
                        rank.Name = names[index];
                        rank.commit();
                        index++;
                    }
                    else
                    {
                        rank.KillCount = 0;
                        rank.WinCount = 0;
                        rank.RewardState = 0;
                        rank.Dan = app.appData.userInfo.Dan;
                        rank.commit();
                    }
                }

                // Sorts highest count first. List.Sort is unstable, so rows with equal counts have
                // no guaranteed order.
                if (rankType == RankType.Kill)
                    RankInfos.Sort((a, b) => b.KillCount - a.KillCount);
                else
                    RankInfos.Sort((a, b) => b.WinCount - a.WinCount);

                for (int i = 0; i < RankInfos.Count; i++)
                {
                    RankInfos[i].Rank = i + 1;
                    // Matches on the newly set rankData.RankType, not the loop's rankType. Every
                    // board in this pass therefore previews rewards for the active type.
                    var rankRewardConfig = app.configData.rankRewardConfigs.Find(cfg =>
                        cfg.Type == app.appData.rankData.RankType && cfg.Career == careerType &&
                        cfg.Rank == RankInfos[i].Rank);
                    // 0 marks "no reward": RankItemMediator finds no config for it and hides the
                    // reward panel.
                    RankInfos[i].PreviewReward = rankRewardConfig != null ? rankRewardConfig.ID : 0;
                    RankInfos[i].commit();
                    
                }
            }
        }
        AppLog.Log("重置排行榜");
        ret.Resolve(null);
        return ret;
    }
}

public class SaveRankDataCmd : MsgCmd
{

    public SaveRankDataCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> ret = new Promise<object>();
        // RankInfo.config is marked JsonIgnore, so rows read back from this JSON have a null
        // config until something sets it again.
        app.localStorageSystem.SetString("rank",
            JsonConvert.SerializeObject(app.appData.rankData, Formatting.Indented));
        ret.Resolve(null);
        return ret;
    }
}
