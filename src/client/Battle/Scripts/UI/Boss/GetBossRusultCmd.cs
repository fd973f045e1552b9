/*
 * Builds the Boss fight reward from the player's damage rank. The rank's config lists item ids,
 * each with a matching count in Nums. A chest is opened Nums times through ItemUtils into the
 * shared reward list, while any other item goes in as a single entry with that count. The promise
 * is resolved before Send returns.
 */
using System.Collections.Generic;

/// <summary>
/// Boss 战按伤害排名发奖: Send(DamageStatisticSelementComponent 玩家自己的伤害统计), 结果为 RewardData;
/// 奖励里的宝箱当场按箱子表开出来
/// </summary>
public class GetBossRusultCmd : MsgCmd
{
    public GetBossRusultCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        DamageStatisticSelementComponent damageStatistic = args[0] as DamageStatisticSelementComponent;
        BossRankConfig rankConfig = app.configData.bossRankConfigs[damageStatistic.Rank];
        RewardData rewardData = new RewardData();
        rewardData.rewardList = new List<RewardInfo>();
        for (int i = 0; i < rankConfig.Rewards.Count; i++)
        {
            ItemConfig itemConfig = app.configData.itemConfig[rankConfig.Rewards[i]];
            if (itemConfig.Type == ItemType.Chest)
            {
                // With several chest rewards, getType and boxType end up holding the last chest's
                // values.
                rewardData.getType = 1;
                rewardData.boxType = itemConfig.ID;
                for (int n = 0; n < rankConfig.Nums[i]; n++)
                {
                    ItemUtils.OpenBox(app, itemConfig, rewardData.rewardList);
                }
            }
            else
            {
                RewardInfo rewardInfo = new RewardInfo();
                rewardInfo.ItemId = rankConfig.Rewards[i];
                rewardInfo.Count = rankConfig.Nums[i];
                rewardData.rewardList.Add(rewardInfo);
            }
        }
        promise.Resolve(rewardData);
        return promise;
    }
}
