/*
 * Sells one shop item slot. Diamonds are charged only when the slot's currency is Diamond. The
 * user info is then saved, the slot is marked sold, and every slot is written to "shop_items" as
 * indented JSON. Send resolves a one-entry RewardData carrying the slot's item id, count, level
 * and quality. A null result means no value was changed.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 买商店商品格: Send(ShopItemInfo). 已售罄或钻石不够时结果为 null, 否则扣钻石(免费和视频商品不扣; 金币商品 ShopItemMediator 不卖), 标记售罄, 保存, 结果为要发的 RewardData
/// </summary>
public class BuyShopItemCmd : MsgCmd
{
    public BuyShopItemCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        ShopItemInfo shopItemInfo = args[0] as ShopItemInfo;
        UserInfo userInfo = app.appData.userInfo;
        // A receiveStatus of 1 marks the slot as sold; it is set further down on every successful
        // sale.
        if (shopItemInfo.receiveStatus == 1)
        {
            promise.Resolve(null);
            return promise;
        }
        if (shopItemInfo.config.Currency == CurrencyType.Diamond)
        {
            if (userInfo.diamonds < shopItemInfo.config.Price)
            {
                promise.Resolve(null);
                return promise;
            }
            userInfo.diamonds -= shopItemInfo.config.Price;
        }
        userInfo.commit();
        new SaveUserInfoCmd(app).Send();

        shopItemInfo.receiveStatus = 1;
        shopItemInfo.commit();
        app.localStorageSystem.SetString("shop_items", JsonConvert.SerializeObject(app.appData.shopItemsData.shopItemDatas, Formatting.Indented));

        RewardInfo rewardInfo = new RewardInfo();
        rewardInfo.ItemId = shopItemInfo.itemId;
        // A configured Num of 0 or below still grants one item.
        rewardInfo.Count = System.Math.Max(1, shopItemInfo.config.Num);
        rewardInfo.Level = shopItemInfo.level;
        rewardInfo.Quality = shopItemInfo.quality;
        RewardData rewardData = new RewardData();
        rewardData.getType = GetRewardType.Bag;
        rewardData.rewardList = new List<RewardInfo> { rewardInfo };
        promise.Resolve(rewardData);
        return promise;
    }
}
