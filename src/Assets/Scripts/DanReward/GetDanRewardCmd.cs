/*
 * Claims the reward of one dan level locally and returns it as RewardData. Send walks the level's
 * item list: chest items are opened into weighted random draws from their boxes, and other items
 * are paid as listed. It then marks the level as claimed, saves all dan data and returns an
 * already-resolved promise.
 */
using Newtonsoft.Json;
using System;
using system.data;
using RSG;
using UnityEngine;
using UnityEngine.Networking;

using system.resource.config;
using System.Collections.Generic;
using System.Numerics;

public class GetDanRewardCmd : MsgCmd
{
    private int diamond;
    private BigInteger coin = 0;
    public GetDanRewardCmd(GameApp _app) : base(_app)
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
        RewardData rewardData = new RewardData();
        int getType = 0;
        int boxType = 0;
        // The caller must pass the level's DanRewardInfo as the first argument.
        DanRewardInfo danRewardInfo = args[0] as DanRewardInfo;

        List<RewardInfo> rewardInfos = new List<RewardInfo>();

        for (int i = 0; i < danRewardInfo.config.Items.Count; i++)
        {
            ItemConfig itemConfig = app.configData.itemConfig[danRewardInfo.config.Items[i]];
            // Items and Nums are parallel lists; Nums is read only for items that are not chests.
            if (itemConfig.Type == ItemType.Chest)
            {
                getType = 1;
                // The chest's Icon string is parsed as the box type; if several chests appear, the
                // last one sets getType and boxType.
                boxType = int.Parse(itemConfig.Icon);
                for (int j = 0; j < itemConfig.Param.Count; j++)
                {
                    RewardInfo rewardInfo = new RewardInfo();
                    // Each Param entry is a box id; only rows with no level range, or a range that
                    // lists the user's level, take part in the weighted pick.
                    BoxConfig boxConfig = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[itemConfig.Param[j]].FindAll(box =>
                     box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
                    // A drawn row with ItemId 0 gives nothing, so a chest can yield fewer rewards
                    // than it has boxes.
                    if (boxConfig.ItemId != 0)
                    {
                        rewardInfo.ItemId = boxConfig.ItemId;
                        rewardInfo.Count = boxConfig.ItemNum;
                        rewardInfo.Level = boxConfig.Level;
                        rewardInfo.Quality = boxConfig.Quality;
                        rewardInfos.Add(rewardInfo);
                    }
                }
            }
            else
            {
                RewardInfo rewardInfo = new RewardInfo();
                // For example, Items [A, B] with chest A holding boxes 7 and 9 and plain item B
                // with Nums[1] = 50 gives two draws plus B ×50.
                rewardInfo.ItemId = danRewardInfo.config.Items[i];
                rewardInfo.Count = danRewardInfo.config.Nums[i];

                rewardInfos.Add(rewardInfo);
            }

        }
        // getType stays 0 and boxType stays 0 unless a chest was found.
        rewardData.getType = getType;
        rewardData.rewardList = rewardInfos;
        rewardData.boxType = boxType;
        // Marks the level claimed, which raises STATE_CHANGE, before the save writes the whole
        // list.
        danRewardInfo.state = true;
        new SaveUserDanInfoCmd(app).Send();

        promise.Resolve(rewardData);
        return promise;
    }
}
