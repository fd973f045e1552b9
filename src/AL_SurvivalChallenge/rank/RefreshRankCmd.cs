/*
 * Runs the leaderboard clock from secondUpdate, once per second through UpdateAble; Send does
 * nothing and returns null. Each tick catches up the refresh intervals missed since
 * LastUpdateTime: AI counts grow at random, and the player's row takes the day's counters. Every
 * list is then re-sorted, ranked and saved. When RewardTime passes, BalanceRankReward settles the
 * active board and RewardTime moves forward. Once RankTime is 24 hours old, ResetRankDataCmd is
 * sent.
 */
using RSG;

using Newtonsoft.Json;
using System;
using UnityEngine;


public class RefreshRankCmd : MsgCmd, UpdateAble
{
    public RefreshRankCmd(GameApp _app) : base(_app){}
    /// <summary>
    /// These fields are cached from gameConfig on the first tick; intervalSeconds still being 0
    /// means they have not been loaded yet.
    /// </summary>
    private int intervalSeconds;
    private int intervalminute;
    private int rewardInterval;
    private int limitCount;
    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        return null;
    }

    public void frameUpdate(float delta) {

    }

    private int time;
    public void secondUpdate() {
        
        // If gameConfig entry 63 is itself 0, this block runs again on every tick.
        if (intervalSeconds == 0) {
            limitCount = app.configData.gameConfig[64].Value;
            intervalSeconds = app.configData.gameConfig[63].Value;
            rewardInterval = app.configData.gameConfig[66].Value;
            // Integer division drops the remainder; for example, 90 seconds gives intervalminute
            // 1.
            intervalminute = intervalSeconds / 60;
        }
        var gap = DateTime.Now - app.appData.rankData.LastUpdateTime;
        // For example, 23 minutes since the last update with intervalminute 5 gives floor(4.6) = 4
        // refreshes.
        int refreshTimes = Convert.ToInt32(Math.Floor(gap.TotalMinutes / intervalminute));
        int lastTimes = refreshTimes;
        if (refreshTimes > 0) {
            // Only limitCount steps are simulated, but lastTimes keeps the full count, so
            // LastUpdateTime still moves past every elapsed interval.
            if (refreshTimes> limitCount) {
                refreshTimes = limitCount;
            }
            AppLog.Log("上次刷新时间 : " + app.appData.rankData.LastUpdateTime);
            foreach(RankType rankType in Enum.GetValues(typeof(RankType))) {
                var rankDataByCareerType = app.appData.rankData.rankByType[rankType];
                foreach (CareerType careerType in Enum.GetValues(typeof(CareerType))) {
                    var rankInfos = rankDataByCareerType[careerType];
                    RankInfo rankInfo = null;
                    for(int i = 0; i < rankInfos.Count; i++) {
                        rankInfo = rankInfos[i];
                        // An entry with a config is an AI entry. Each step adds one random UpRange
                        // value to wins and a separate one to kills.
                        if (rankInfo.config != null) {
                            for(int j = 0; j < refreshTimes; j++) {
                                if (rankInfo.config != null) {
                                    rankInfo.WinCount += Utils.GetRandomInList<int>(rankInfo.config.UpRange);
                                    rankInfo.KillCount += Utils.GetRandomInList<int>(rankInfo.config.UpRange);
                                }
                            }
                        } else {
                            // The entry without a config is the player's. It is overwritten with
                            // the day's TodayKill, TodayWin and current Dan rather than added to.
                            if (refreshTimes > 0) {
                                rankInfo.KillCount = app.appData.rankData.TodayKill[careerType];
                                rankInfo.WinCount = app.appData.rankData.TodayWin[careerType];
                                rankInfo.Dan = app.appData.userInfo.Dan;
                            }
                        }
                    }
                    if (rankType == RankType.Kill) {
                        // Descending by kills for the kill board and by wins otherwise; the rank
                        // and preview below follow the new order.
                        rankInfos.Sort(delegate(RankInfo a, RankInfo b) {return b.KillCount - a.KillCount;});
                    } else {
                        rankInfos.Sort(delegate(RankInfo a, RankInfo b) {return b.WinCount - a.WinCount;});
                    }
                    for(int i = 0;i < rankInfos.Count; i++) {
                        rankInfos[i].Rank = i + 1;
                        var preRew = app.configData.rankRewardConfigs.Find(cfg => {return cfg.Type == app.appData.rankData.RankType 
                            && cfg.Career == careerType
                            && cfg.Rank == rankInfos[i].Rank;});
                        // Positions with no reward config are set to 0, so an entry that moves to
                        // such a position loses its old preview.
                        rankInfos[i].PreviewReward = preRew != null ? preRew.ID : 0;
                        rankInfos[i].commit();
                    }
                }
            }
            // The time advances by whole intervals from the old value rather than jumping to now,
            // so leftover time counts toward the next refresh. For example, 23 minutes with
            // 300-second intervals moves it by 20 minutes and leaves 3.
            app.appData.rankData.LastUpdateTime = app.appData.rankData.LastUpdateTime + TimeSpan.FromSeconds(intervalSeconds * lastTimes);
            new SaveRankDataCmd(app).Send();
            AppLog.Log("本次刷新时间 : " + app.appData.rankData.LastUpdateTime);
        }

        if (DateTime.Now >= app.appData.rankData.RewardTime) {
            AppLog.Log("本次结算时间 : " + app.appData.rankData.RewardTime);
            // This is the number of missed periods plus one. For example, 25 minutes past
            // RewardTime with rewardInterval 10 gives 3. It is at least 1 here, and
            // BalanceRankReward runs once however large it is.
            int balanceCount = Convert.ToInt32(Math.Floor((DateTime.Now - app.appData.rankData.RewardTime).TotalMinutes / rewardInterval)) + 1;
            if (balanceCount > 0) {
                BalanceRankReward();
            }
            // RewardTime moves past now by whole periods; in the example, 3 × 10 minutes lands 5
            // minutes in the future.
            app.appData.rankData.RewardTime = app.appData.rankData.RewardTime + TimeSpan.FromMinutes(rewardInterval * balanceCount);
            AppLog.Log("下次结算时间 : " + app.appData.rankData.RewardTime);
        }

        if ((DateTime.Now - app.appData.rankData.RankTime).TotalHours >= 24) {
            new ResetRankDataCmd(app).Send();
        }
    }

    /// <summary>
    /// Settles only the board for the active RankType. For each career it clears the daily counters
    /// and turns each entry's PreviewReward into LastRewardId for GetRankRewardCmd to pay. It then
    /// reseeds AI counts from InitParam, sets the player's to 0, and re-sorts and re-ranks the
    /// list.
    /// </summary>
    void BalanceRankReward() {
        foreach (CareerType careerType in Enum.GetValues(typeof(CareerType))) {
            app.appData.rankData.TodayKill[careerType] = 0;
            app.appData.rankData.TodayWin[careerType] = 0;
            var rankDataByCareerType = app.appData.rankData.rankByType[app.appData.rankData.RankType];
            var rankInfos = rankDataByCareerType[careerType];
            for (int i = 0; i < rankInfos.Count; i++) {
                // A PreviewReward of 0 carries over as LastRewardId 0, which GetRankRewardCmd
                // treats as nothing pending.
                rankInfos[i].LastRewardId = rankInfos[i].PreviewReward;
                if (rankInfos[i].config != null) {
                    rankInfos[i].InitParam = Utils.GetRandomInList(rankInfos[i].config.InitParam);
                } else {
                    rankInfos[i].InitParam = 0;
                }
                rankInfos[i].KillCount = rankInfos[i].InitParam;
                rankInfos[i].WinCount = rankInfos[i].InitParam;
            }
            if (app.appData.rankData.RankType == RankType.Kill) {
                rankInfos.Sort(delegate(RankInfo a, RankInfo b) {return b.KillCount - a.KillCount;});
            } else {
                rankInfos.Sort(delegate(RankInfo a, RankInfo b) {return b.WinCount - a.WinCount;});
            }
            for(int i = 0;i < rankInfos.Count; i++) {
                rankInfos[i].Rank = i + 1;
                var preRew = app.configData.rankRewardConfigs.Find(cfg => {return cfg.Type == app.appData.rankData.RankType 
                            && cfg.Career == careerType
                            && cfg.Rank == rankInfos[i].Rank;});
                rankInfos[i].PreviewReward = preRew != null ? preRew.ID : 0;
                rankInfos[i].commit();
            }
        }
    }
}
