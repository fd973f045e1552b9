/*
 * Builds the support-box reward entirely inside Send. It rolls the contents of item 1014's boxes
 * and resolves at once with a RewardData marked getType 1 and boxType 1003.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using RSG;
using UnityEngine;


public class GetSupportBoxCmd : MsgCmd
{
    public GetSupportBoxCmd(GameApp _app) : base(_app)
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
        var promise = new Promise<object>();
        List<RewardInfo> rewardInfos = new List<RewardInfo>();
        ItemConfig itemConfig = app.configData.itemConfig[1014];
        // For each box ID in the item's Param, one BoxConfig is picked by weight from those whose
        // LevelRange is empty or holds the player's level. A pick with ItemId 0 adds nothing.
        for (int j = 0; j < itemConfig.Param.Count; j++)
        {
            BoxConfig boxConfig = Utils.GetItemByWeight<BoxConfig>(
                app.configData.boxByBoxIdConfigs[itemConfig.Param[j]].FindAll(box =>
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

        RewardData rewardData = new RewardData();
        rewardData.getType = 1;
        rewardData.rewardList = rewardInfos;
        rewardData.boxType = 1003;
        promise.Resolve(rewardData);
        return promise;
    }
}
