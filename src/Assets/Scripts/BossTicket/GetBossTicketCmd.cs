/*
 * Builds the boss-ticket reward locally, with no server call. Send returns an already-resolved
 * promise holding a RewardData of one item 20006 (count 1, level 0, quality 0) to go to the bag.
 */
using system.data;
using System;
using UnityEngine;
using System.Collections.Generic;
using system.resource.config;
using System.Numerics;
using RSG;

public class GetBossTicketCmd : MsgCmd
{
    public GetBossTicketCmd(GameApp _app) : base(_app)
    {

    }
    public override string GetMain()
    {
        return "";
    }
    public override string GetSub()
    {
        throw new NotSupportedException();
    }
    public override void Receive(params object[] args)
    {

    }
    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();
        List<RewardInfo> rewardInfos = new List<RewardInfo>();
        ItemConfig itemConfig = app.configData.itemConfig[20006];
        RewardInfo rewardInfo = new RewardInfo();
        rewardInfo.ItemId = 20006;
        rewardInfo.Count = 1;
        rewardInfo.Level = 0;
        rewardInfo.Quality = 0;
        rewardInfos.Add(rewardInfo);

        RewardData rewardData = new RewardData();
        rewardData.getType = GetRewardType.Bag;
        rewardData.rewardList = rewardInfos;
        rewardData.boxType = 0;

        // The promise is resolved before it is returned, so handlers attached by the caller run as
        // soon as they are attached.
        promise.Resolve(rewardData);

        // Stores the current time under "boss_ticket" each time a ticket is granted.
        app.localStorageSystem.SetDate("boss_ticket", DateTime.Now);
        return promise;
    }
}
