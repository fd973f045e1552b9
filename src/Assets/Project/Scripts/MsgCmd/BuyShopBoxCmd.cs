/*
 * Buys one shop box and rolls what is inside. Slot 4 charges diamonds and raises its purchase
 * count; any other slot steps the video box's pity counter instead. Whichever state changed is
 * persisted, and then the box item is opened `times` times into one RewardData. Only the
 * out-of-diamonds case returns early, and it does so before anything is changed. The promise
 * resolves before Send returns.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 买商店宝箱: Send(ShopBoxInfo). 钻石宝箱(位置4)每买一次涨价一倍底价, 钻石不够时结果为 null;
/// 视频宝箱(位置5)每开一次保底计数减一, 计数到1的那次开两份, 然后计数重来. 结果为开箱的 RewardData
/// </summary>
public class BuyShopBoxCmd : MsgCmd
{
    //视频宝箱的保底次数
    public const int BOX2_AWARD_TIMES = 5;

    public BuyShopBoxCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        ShopBoxInfo shopBoxInfo = args[0] as ShopBoxInfo;
        ShopBoxesData shopBoxesData = app.appData.shopBoxesData;
        // A configured Num of 0 or below still opens the box once.
        int times = Math.Max(1, shopBoxInfo.config.Num);
        if (shopBoxInfo.config.Pos == 4)
        {
            int buyCount;
            // With no record for this slot, TryGetValue leaves buyCount at 0, so the first
            // purchase costs the base price.
            shopBoxesData.boxBuyRecord.TryGetValue(shopBoxInfo.config.Pos, out buyCount);
            // Example: base Price 50, already bought twice, so this purchase costs 50 * 3 = 150.
            int price = shopBoxInfo.config.Price * (buyCount + 1);
            if (app.appData.userInfo.diamonds < price)
            {
                promise.Resolve(null);
                return promise;
            }
            app.appData.userInfo.diamonds -= price;
            app.appData.userInfo.commit();
            new SaveUserInfoCmd(app).Send();
            shopBoxesData.boxBuyRecord[shopBoxInfo.config.Pos] = buyCount + 1;
            app.localStorageSystem.SetString("shop_box_buy_record", JsonConvert.SerializeObject(shopBoxesData.boxBuyRecord));
        }
        else
        {
            // The counter starts at 5. The first four opens lower it to 4, 3, 2 and 1. The fifth
            // open sees 1, so it doubles the rolls and resets the counter to 5.
            if (shopBoxesData.ShopBox2AwardCount <= 1)
            {
                times *= 2;
                shopBoxesData.ShopBox2AwardCount = BOX2_AWARD_TIMES;
            }
            else
            {
                shopBoxesData.ShopBox2AwardCount--;
            }
            app.localStorageSystem.SetInt("shop_box2_award_count", shopBoxesData.ShopBox2AwardCount);
        }
        shopBoxInfo.commit();
        shopBoxesData.commit();

        ItemConfig boxConfig = app.configData.itemConfig[shopBoxInfo.config.ItemID];
        RewardData rewardData = new RewardData();
        // Here getType is 1, not GetRewardType.Bag, so the box is shown before its rewards;
        // boxType carries the box's item id.
        rewardData.getType = 1;
        rewardData.boxType = boxConfig.ID;
        rewardData.rewardList = new List<RewardInfo>();
        for (int n = 0; n < times; n++)
        {
            // Each roll appends to the same list, so a doubled open returns both rolls together.
            ItemUtils.OpenBox(app, boxConfig, rewardData.rewardList);
        }
        promise.Resolve(rewardData);
        return promise;
    }
}
