/*
 * Loads the leaderboard into app.appData.rankData, or builds a new one when local storage has
 * nothing under "rank". When stored JSON exists, Send deserializes it and points each entry's
 * config back at the configData.rankAIConfigs item whose ID matches its AIConfigID. When nothing
 * is stored, it anchors the board at today's midnight and schedules the first payout. It then
 * fills every board with CreateRankData, zeroes the per-career daily counters and saves through
 * SaveRankDataCmd. The returned promise is already resolved, so callbacks chained with Then run at
 * once.
 */
using RSG;

using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;


public class GetRankDataCmd : MsgCmd
{
    public GetRankDataCmd(GameApp _app) : base(_app){}

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();
        var json = app.localStorageSystem.GetString("rank");
        if (!string.IsNullOrEmpty(json)) {
            app.appData.rankData = JsonConvert.DeserializeObject<RankData>(json);
            foreach (RankType rankType in Enum.GetValues(typeof(RankType))) {
                var rankDataByCareerType = app.appData.rankData.rankByType[rankType];
                foreach (CareerType careerType in Enum.GetValues(typeof(CareerType))) {
                    var rankInfos = rankDataByCareerType[careerType];
                    // The loop runs RankData.RANK_NUMBER times rather than to Count, so every
                    // stored list must hold at least that many entries, or the indexer throws
                    // ArgumentOutOfRangeException.
                    for(int i = 0; i < RankData.RANK_NUMBER; i++) {
                        var rankInfo = rankInfos[i];
                        // Find yields null when no config has this ID. The player's own entry
                        // never gets an AIConfigID, and RefreshRankCmd treats a null config as the
                        // player's row.
                        rankInfo.config = app.configData.rankAIConfigs.Find(cfg => {return cfg.ID == rankInfo.AIConfigID;});
                    }
                }
            }
        } else {
            // RankTime is midnight of the current local day; for example, 14:35 becomes 00:00 of
            // the same date. RefreshRankCmd resets the board once 24 hours have passed since this
            // time.
            app.appData.rankData.RankTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            // The first payout falls the minute count in gameConfig entry 66 after that midnight;
            // for example, a value of 1440 would put it at the next midnight.
            app.appData.rankData.RewardTime = app.appData.rankData.RankTime + TimeSpan.FromMinutes(app.configData.gameConfig[66].Value);
            app.appData.rankData.RankType = RankType.Kill;
            // Starting LastUpdateTime at midnight lets the first refresh tick catch up on every
            // interval that has passed since then.
            app.appData.rankData.LastUpdateTime = app.appData.rankData.RankTime;
            AppLog.Log("生成排行榜时间 : " + app.appData.rankData.RankTime);
            // CreateRankData uses Dictionary.Add on rankByType, so rankByType must not already
            // hold these rank types, or it throws ArgumentException.
            CreateRankData();

            foreach (CareerType careerType in Enum.GetValues(typeof(CareerType))) {
                // Add throws on an existing key, so TodayKill and TodayWin must be empty when this
                // branch runs.
                app.appData.rankData.TodayKill.Add(careerType, 0);
                app.appData.rankData.TodayWin.Add(careerType, 0);
            }
            // Saving the new board means the next Send takes the load branch.
            new SaveRankDataCmd(app).Send();
        }
        promise.Resolve(null);
        return promise;
    }

    /// <summary>
    /// For each rank type and career, builds 20 AI entries plus the player's entry, sorts them by
    /// the matching count and numbers them from rank 1 to 21, each with a preview reward.
    /// </summary>
    void CreateRankData()
    {
        foreach(RankType rankType in Enum.GetValues(typeof(RankType))) {
            var rankDataByCareerType = new Dictionary<CareerType, List<RankInfo>>();
            app.appData.rankData.rankByType.Add(rankType, rankDataByCareerType);

            foreach (CareerType careerType in Enum.GetValues(typeof(CareerType))) {
                var infolist = new List<RankInfo>();
                rankDataByCareerType.Add(careerType, infolist);
                // The AI pool is filtered by rank type; GetItemByWeight then picks one config from
                // it for each of the 20 entries.
                var rankConfigs = app.configData.rankAIConfigs.FindAll(cfg => {return cfg.Type == rankType;});
                // Twenty names are drawn up front and handed out by loop index.
                string[] randomNames = RandomString.getRandomNames(20);
                for(int i = 0; i < 20; i++) {
                    var config = Utils.GetItemByWeight<RankAIConfig>(rankConfigs);
                    var info = new RankInfo();
                    info.AIConfigID = config.ID;
                    info.config = config;
                    // The Dan range runs from two below to two above the player's Dan, with the
                    // low end clamped to 1. For example, Dan 2 passes 1 and 4, and Dan 5 passes 3
                    // and 7.
                    var minDan = app.appData.userInfo.Dan - 2 <= 0 ? 1 : app.appData.userInfo.Dan - 2;
                    info.Dan = Utils.CountRoundRandom(minDan, app.appData.userInfo.Dan + 2);
                    info.InitParam = Utils.GetRandomInList(info.config.InitParam);
                    info.WinCount = info.InitParam;
                    info.KillCount = info.InitParam;
                    info.Name = randomNames[i];
                    info.commit();
                    infolist.Add(info);
                }

                // The player's entry has no config, starts at zero kills and wins, and copies the
                // player's current Dan.
                var mine = new RankInfo();
                mine.Name = "你";
                mine.KillCount = 0;
                mine.WinCount = 0;
                mine.Dan = app.appData.userInfo.Dan;
                mine.LastRewardId = 0;
                mine.RewardState = 0;
                mine.commit();
                infolist.Add(mine);

                if (rankType == RankType.Kill) {
                    // The comparison b - a sorts in descending order. List.Sort is unstable, so
                    // entries with equal counts have no fixed order.
                    infolist.Sort(delegate(RankInfo a, RankInfo b) {return b.KillCount - a.KillCount;});
                } else {
                    infolist.Sort(delegate(RankInfo a, RankInfo b) {return b.WinCount - a.WinCount;});
                }
                for(int i = 0;i < infolist.Count; i++) {
                    infolist[i].Rank = i + 1;
                    // The lookup keys on rankData.RankType (set to Kill just before this call),
                    // the career and the position. A position with no matching config leaves
                    // PreviewReward unassigned.
                    var preRew = app.configData.rankRewardConfigs.Find(cfg => {return cfg.Type == app.appData.rankData.RankType 
                        && cfg.Career == careerType
                        && cfg.Rank == infolist[i].Rank;});
                    if (preRew != null) {
                        infolist[i].PreviewReward = preRew.ID;
                    }
                    infolist[i].commit();
                }
            }
        }
    }
}
