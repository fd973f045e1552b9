/*
 * Claims one daily free shop slot. Send returns early with null when the slot was already claimed
 * today. Otherwise it adds the slot's reward, commits and saves the user info, then stamps the
 * claim time. It also writes the whole free list to "shop_free" as JSON. The promise resolves
 * before Send returns, so callers see the result at once.
 */
using System;
using System.Numerics;
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 领商店的每日免费格: Send(ShopFreeInfo). 1, 2 给钻石(gameConfig 45, 46), 3, 4 给金币(按当前合成等级的武器价格算);
/// 今天领过时结果为 null
/// </summary>
public class BuyFreeItemCmd : MsgCmd
{
    public BuyFreeItemCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        ShopFreeInfo shopFreeInfo = args[0] as ShopFreeInfo;
        if (Utils.SameDay(new DateTime(shopFreeInfo.lastRewardTime), DateTime.Now))
        {
            promise.Resolve(null);
            return promise;
        }
        UserInfo userInfo = app.appData.userInfo;
        // There is no default case: an id outside 1 to 4 adds nothing, yet the steps below still
        // save and stamp the slot as claimed.
        switch (shopFreeInfo.id)
        {
            case 1:
                userInfo.diamonds += app.configData.gameConfig[45].Value;
                break;
            case 2:
                userInfo.diamonds += app.configData.gameConfig[46].Value;
                break;
            case 3:
                // Coins are kept as a decimal string and summed as BigInteger. With GetGold at
                // 1001, slot 3 adds 1001 * 5 / 10 = 500 (integer division drops the half), and
                // slot 4 adds 10010.
                userInfo.coin = (BigInteger.Parse(userInfo.coin) + GetGold() * 5 / 10).ToString();
                break;
            case 4:
                userInfo.coin = (BigInteger.Parse(userInfo.coin) + GetGold() * 10).ToString();
                break;
        }
        userInfo.commit();
        new SaveUserInfoCmd(app).Send();

        // The stamp is written only after the reward is saved. The same mutated object is then
        // handed back, so the caller can refresh the slot from it.
        shopFreeInfo.lastRewardTime = DateTime.Now.Ticks;
        shopFreeInfo.commit();
        app.localStorageSystem.SetString("shop_free", JsonConvert.SerializeObject(app.appData.shopFreeData.list));
        promise.Resolve(shopFreeInfo);
        return promise;
    }

    //与 FreeItemMediator 显示的金币数相同
    private BigInteger GetGold()
    {
        // The level is clamped so that merge levels up to 3 all read item 10001.
        int levelId = app.appData.mergeData.MergeLevel - 2;
        levelId = levelId >= 1 ? levelId : 1;
        ItemConfig itemConfig = app.configData.itemConfig[10000 + levelId];
        // Example: MergeLevel 10 reads item 10008. If GetCurrentPrice returns 500, the result is
        // (500 * 90 * 2 + 1000) / 100 = 910, and BigInteger division truncates.
        return (app.appData.mergeData.GetCurrentPrice(itemConfig.ID, itemConfig.Gold) * (100 - app.appData.mergeData.MergeLevel) * 2 + 1000) / 100;
    }
}
