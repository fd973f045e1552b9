/*
 * Performs a daily sign-in entirely on the client and returns its reward. Send advances the day
 * count, stamps the sign time, reports an event and persists the info under the key GetSignCmd
 * reads. It then resolves a RewardData built from the sign config for the new day. Chest items are
 * opened in place through getRewardInfo, plain items are listed as they are, and a role id
 * produces a single role reward.
 */
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections.Generic;
using System.Numerics;

public class DoSignCmd : MsgCmd
{
    public DoSignCmd(GameApp _app) : base(_app)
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
        Promise<object> promise = new Promise<object>();

        // The day advances before anything else, so the reward looked up below belongs to the
        // newly reached day; day 3 becomes 4 and reads config 4.
        app.appData.signInfo.day++;
        app.appData.signInfo.lastSignTime = DateTime.Now.Ticks;
        app.appData.signInfo.commit();

        // This is string concatenation, so day 4 sends event id "11104".
        app.cpsSystem.EventRequest("1110" + app.appData.signInfo.day, "1");

        app.localStorageSystem.SetString("sign_info", JsonConvert.SerializeObject(app.appData.signInfo, Formatting.Indented));
        RewardData data = new RewardData();
        data.rewardList = new List<RewardInfo>();
        // Expects a sign config for the new day with at least one entry in Items; Nums is read by
        // the same index as Items.
        app.configData.signConfig.TryGetValue(app.appData.signInfo.day, out SignConfig signConfig);
        app.configData.itemConfig.TryGetValue(signConfig.Items[0], out ItemConfig itemConfig);
        if (itemConfig != null)
        {
            data.getType = GetRewardType.Bag;
            int length = signConfig.Items.Count;
            for (int i = 0; i < length; i++)
            {
                RewardInfo info = new RewardInfo();
                info.Count = signConfig.Nums[i];
                info.ItemId = signConfig.Items[i];
                // Chests are expanded into their rolled contents instead of being listed
                // themselves.
                if (app.configData.itemConfig[info.ItemId].Type == ItemType.Chest)
                {
                    data.getType = GetRewardType.Bag;
                    data.boxType = 0;
                    getRewardInfo((int)info.Count, info.ItemId, data);
                }
                else
                {
                    data.rewardList.Add(info);
                }
            }
        }
        else if (app.configData.roleConfig.ContainsKey(signConfig.Items[0]))
        {
            RewardInfo info = new RewardInfo();
            info.Count = 1;
            info.ItemId = signConfig.Items[0];
            data.rewardType = RewardType.Role;
            data.rewardList.Add(info);
        }

        // The promise is already resolved when returned, so the caller's Then runs with this data
        // straight away.
        promise.Resolve(data);
        return promise;
    }

    private void getRewardInfo(int count, int itemId, RewardData data)
    {
        // For each of count chests, one weighted roll is made per box id in Param, among box
        // entries whose LevelRange is empty or contains the player's level. A count of 2 with
        // three box ids gives up to six rolls, and rolls that land on ItemId 0 add nothing.
        ItemConfig boxItem = app.configData.itemConfig[itemId];

        for (int j = 0; j < count; j++)
        {
            for (int i = 0; i < boxItem.Param.Count; i++)
            {
                RewardInfo info = new RewardInfo();
                BoxConfig boxConfig = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[boxItem.Param[i]].FindAll(delegate (BoxConfig box) { return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0; }));
                if (boxConfig.ItemId != 0)
                {
                    info.ItemId = boxConfig.ItemId;
                    info.Count = boxConfig.ItemNum;
                    info.Level = boxConfig.Level;
                    info.Quality = boxConfig.Quality;
                    data.rewardList.Add(info);
                }
            }
        }
    }
}
