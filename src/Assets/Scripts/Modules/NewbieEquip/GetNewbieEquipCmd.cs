/*
 * Rolls the newbie equipment reward locally and resolves the promise at once with it; the methods
 * for receiving and for the main key do no work. Send reads the item config for the current claim
 * count, draws one weighted entry from each box it lists, keeps the entries with a non-zero item,
 * and advances the claim count and timestamp before resolving with a bag reward.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
#pragma warning disable 0618
using RSG;
using DG.Tweening;
using System;

public class GetNewbieEquipCmd : MsgCmd {

    public GetNewbieEquipCmd(GameApp _app) : base(_app)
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
        Promise<object> promise = new Promise<object>();
			List<RewardInfo> list = new List<RewardInfo>();
			// The config key moves with the claim count: a count of 0 reads item 1020, 1 reads
			// 1021, and so on.
			ItemConfig itemConfig = app.configData.itemConfig[1020 + app.appData.userInfo.newbieEquipTime];
			for(int i = 0; i < itemConfig.Param.Count; i++)
			{
				List<BoxConfig> boxItemList = app.configData.boxByBoxIdConfigs[itemConfig.Param[i]].FindAll(
					delegate(BoxConfig box)
					{
						List<int> levelRange = box.LevelRange;
						// An empty level range matches every level; otherwise the user's level
						// must be listed.
						return levelRange.Count == 0 ||  levelRange.IndexOf(app.appData.userInfo.level) >= 0;
					}
				);
				BoxConfig boxGetItem = Utils.GetItemByWeight(boxItemList);
				// A drawn entry with ItemId 0 adds nothing to the reward list.
				if(boxGetItem.ItemId != 0)
				{
					RewardInfo reward = new RewardInfo();
					reward.ItemId = boxGetItem.ItemId;
					reward.Count = boxGetItem.ItemNum;
					reward.Level = boxGetItem.Level;
					reward.Quality = boxGetItem.Quality;
					list.Add(reward);
				}
			}
			RewardData data = new RewardData();
			data.getType = GetRewardType.Bag;
			data.rewardList = list;
			data.boxType = 0;
			// The count is incremented only after the config was read, so the next claim uses the
			// next item config.
			app.appData.userInfo.newbieEquipTime ++;
			app.appData.userInfo.lastNewbieEquipTime = System.DateTime.Now.Ticks;
			app.appData.userInfo.commit();
			promise.Resolve(data);
        return promise;
    }
}
