/*
 * Pays out a settled leaderboard reward for the RankInfo passed as args[0]. It finds the
 * RankRewardConfig named by the entry's LastRewardId, clears that ID and sets RewardState to 1,
 * then grants each listed reward. Diamonds go straight into userInfo.diamonds; other items join an
 * existing stack with the same config ID or are added as new. Afterwards it writes the rank JSON,
 * saves items and the user, and sends a per-career event plus a rank-band event before resolving
 * the promise.
 */
using RSG;

using Newtonsoft.Json;
using System;


public class GetRankRewardCmd : MsgCmd
{
    public GetRankRewardCmd(GameApp _app) : base(_app){}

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
        var rankInfo = args[0] as RankInfo;
        RankRewardConfig conf = null;
        // Zeroing LastRewardId means a later call finds no pending ID; RewardState is set to 1 at
        // the same time.
        if (rankInfo.LastRewardId != 0) {
            conf = app.configData.rankRewardConfigs.Find(cfg => {return cfg.ID == rankInfo.LastRewardId;});
            rankInfo.LastRewardId = 0;
            rankInfo.RewardState = 1;
            rankInfo.commit();
        }

        // Rewards and Nums are parallel lists: Rewards[i] is an item config ID and Nums[i] is how
        // many to grant.
        for(int i = 0; i < conf.Rewards.Count; i++) {
            var itemConf = app.configData.itemConfig[conf.Rewards[i]];
            var itemType = itemConf.Type;
            if (itemType == ItemType.Diamond) {
                app.appData.userInfo.diamonds = app.appData.userInfo.diamonds + conf.Nums[i];
                app.appData.userInfo.commit();
            } else {
                var item = ItemUtils.CreateItem(app, itemConf.ID, conf.Nums[i], 0, itemConf.Quality);
                var temp = app.appData.itemData.GetItemByConfigId(itemConf.ID);
                // An item that is already owned has its count raised instead of gaining a second
                // entry; in that case the newly created item is not kept.
                if (temp != null) {
                    temp.count += item.count;
                    temp.commit();
                } else {
                    app.appData.itemData.AddItem(item);
                    app.appData.itemData.commit();
                }
            }
        }

        // Writes the indented JSON directly under the "rank" key that GetRankDataCmd reads, so the
        // cleared LastRewardId is stored.
        app.localStorageSystem.SetString("rank", JsonConvert.SerializeObject(app.appData.rankData, Formatting.Indented));
        new SaveItemInfoCmd(app).Send();
        new SaveUserInfoCmd(app).Send();
        // The band is chosen from the entry's current Rank: 1–3, 4–10 or 11–15. For example, rank
        // 7 sends the middle event, and ranks above 15 send only the career event.
        switch (conf.Career)
        {
            case CareerType.Warrior:
            {
                app.cpsSystem.EventRequest("80002", "1");
                if (rankInfo.Rank <= 3) {
                    app.cpsSystem.EventRequest("80005","1");
                } else if (rankInfo.Rank <= 10) {
                    app.cpsSystem.EventRequest("80006","1");
                } else if (rankInfo.Rank <= 15) {
                    app.cpsSystem.EventRequest("80007","1");
                }
                break;
            }
            case CareerType.Archer:
            {
                app.cpsSystem.EventRequest("80004", "1");

                if (rankInfo.Rank <= 3) {
                    app.cpsSystem.EventRequest("80008","1");
                } else if (rankInfo.Rank <= 10) {
                    app.cpsSystem.EventRequest("80009","1");
                } else if (rankInfo.Rank <= 15) {
                    app.cpsSystem.EventRequest("80010","1");
                }
                break;
            }
            case CareerType.Wizard:
            {
                app.cpsSystem.EventRequest("80003", "1");
                if (rankInfo.Rank <= 3) {
                    app.cpsSystem.EventRequest("80011","1");
                } else if (rankInfo.Rank <= 10) {
                    app.cpsSystem.EventRequest("80012","1");
                } else if (rankInfo.Rank <= 15) {
                    app.cpsSystem.EventRequest("80013","1");
                }
                break;
            }
        }

        promise.Resolve(null);
        return promise;
    }
}
