/*
 * Restores the four shop item slots into appData.shopItemsData. Each saved slot is relinked to
 * app.configData.shopItemConfigs by id, and the refresh time is read. On first run it seeds
 * positions 0 to 3 and calls RefreshShopItemsCmd instead. The promise resolves null before Send
 * returns.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 读取商店的4个商品格("shop_items", 刷新时间 "shop_item_refresh_time"); 第一次进游戏时每格取该位置的第一个配置, 再刷新一次
/// </summary>
public class GetShopItemsCmd : MsgCmd
{
    public GetShopItemsCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        ShopItemsData shopItemsData = app.appData.shopItemsData;
        string json = app.localStorageSystem.GetString("shop_items");
        if (!string.IsNullOrEmpty(json))
        {
            shopItemsData.shopItemDatas = JsonConvert.DeserializeObject<List<ShopItemInfo>>(json);
            for (int i = 0; i < shopItemsData.shopItemDatas.Count; i++)
            {
                ShopItemInfo shopItemInfo = shopItemsData.shopItemDatas[i];
                // A saved id that is missing from the config table throws KeyNotFoundException and
                // stops the load.
                shopItemInfo.config = app.configData.shopItemConfigs[shopItemInfo.id];
            }
            // The refresh time comes through a float key; the cast to long drops any fraction.
            shopItemsData.limitTime = (long)app.localStorageSystem.GetFloat("shop_item_refresh_time");
        }
        else
        {
            shopItemsData.shopItemDatas = new List<ShopItemInfo>();
            for (int pos = 0; pos < 4; pos++)
            {
                // Picks the lowest-ID config at each position. First throws when a position has no
                // config.
                ShopItemConfig config = app.configData.shopItemConfigs.Values.OrderBy(c => c.ID).First(c => c.Pos == pos);
                ShopItemInfo shopItemInfo = new ShopItemInfo();
                shopItemInfo.id = config.ID;
                shopItemInfo.config = config;
                shopItemsData.shopItemDatas.Add(shopItemInfo);
            }
            //摇出商品并保存
            new RefreshShopItemsCmd(app).Send();
        }
        AppLog.Log("加载商店商品数据");
        promise.Resolve(null);
        return promise;
    }
}
