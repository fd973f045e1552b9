/*
 * Rolls the contents of the current battle result box on the client and resolves the promise at
 * once with a RewardData. The box item's Param holds box IDs. For each, entries whose LevelRange
 * is empty or includes the user's level go through a weighted pick, and picks with ItemId 0 are
 * dropped. The box index then advances, clamped to the last box, and the box data is reset,
 * committed and saved before resolving.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

public class OpenBattleResultBoxCmd : MsgCmd
{
    public OpenBattleResultBoxCmd(GameApp _app)
        : base(_app)
    {        
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        RewardData rewardData = new RewardData();
        // The list is static and is handed to the RewardData by reference, so a later Send also
        // empties the list an earlier result holds.
        boxDefines.Clear();
        var defineId = app.appData.battleResultBoxData.GetItemId();
        ItemConfig itemConfig = app.configData.itemConfig[defineId];
        for (int i = 0; i < itemConfig.Param.Count; i++)
        {
            //根据权重规则摇出道具
            BoxConfig targetitem = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[itemConfig.Param[i]].FindAll((BoxConfig box)=>
            {
                return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
            }));
            // An ItemId of 0 counts as an empty roll and adds nothing.
            if (targetitem.ItemId != 0)
            {
                RewardInfo reward = new RewardInfo();
                reward.ItemId = targetitem.ItemId;
                reward.Count = targetitem.ItemNum;
                reward.Level = targetitem.Level;
                reward.Quality = targetitem.Quality;
                boxDefines.Add(reward);
            }
        }

        rewardData.rewardList = boxDefines;
        rewardData.boxType = 1002;
        rewardData.getType = 1;
        rewardData.rewardType = 1;
        app.appData.battleResultBoxData.index++;
        // Clamped to the last entry. Example: with 3 boxes and index 2, the increment gives 3, and
        // Math.Min(3, 2) keeps it at 2.
        app.appData.battleResultBoxData.index =
            Math.Min(app.appData.battleResultBoxData.index, app.appData.battleResultBoxData.boxList.Count - 1);
        app.appData.battleResultBoxData.ResetCurrent();
        app.appData.battleResultBoxData.commit();
        new SaveBattleResultBoxDataCmd(app).Send();
        
        promise.Resolve(rewardData);

        return promise;
    }

    private static List<RewardInfo> boxDefines = new List<RewardInfo>();
}
