/*
 * Restores the shop box state into appData.shopBoxesData. It reads the saved box list and refresh
 * time, or on first run it builds the slot 4 and 5 boxes and calls RefreshShopBoxesCmd. It then
 * loads the purchase counts and the video box pity counter. shopBoxesData.shopItemConfigs must
 * already be filled, because both branches look configs up there.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 读取商店的2个宝箱格("shop_boxes", 刷新时间 "shop_box_refresh_time"): 第1格是钻石宝箱(位置4, 定时换),
/// 第2格是看视频的宝箱(位置5); 另读购买次数("shop_box_buy_record")和视频宝箱的保底计数("shop_box2_award_count")
/// </summary>
public class GetShopBoxesCmd : MsgCmd
{
    public GetShopBoxesCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        ShopBoxesData shopBoxesData = app.appData.shopBoxesData;
        string json = app.localStorageSystem.GetString("shop_boxes");
        if (!string.IsNullOrEmpty(json))
        {
            shopBoxesData.list = JsonConvert.DeserializeObject<List<ShopBoxInfo>>(json);
            for (int i = 0; i < shopBoxesData.list.Count; i++)
            {
                ShopBoxInfo shopBoxInfo = shopBoxesData.list[i];
                // Each saved box is relinked to its config by id. An id missing from the configs
                // throws KeyNotFoundException.
                shopBoxInfo.config = shopBoxesData.shopItemConfigs[shopBoxInfo.id];
            }
            // The refresh time is read through a float key and cast, which truncates any fraction.
            shopBoxesData.woodTime = (long)app.localStorageSystem.GetFloat("shop_box_refresh_time");
        }
        else
        {
            shopBoxesData.list = new List<ShopBoxInfo>();
            for (int pos = 4; pos <= 5; pos++)
            {
                // Each slot takes the lowest-ID config at that Pos. First throws
                // InvalidOperationException when no config has that Pos.
                ShopItemConfig config = shopBoxesData.shopItemConfigs.Values.OrderBy(c => c.ID).First(c => c.Pos == pos);
                ShopBoxInfo shopBoxInfo = new ShopBoxInfo();
                shopBoxInfo.id = config.ID;
                shopBoxInfo.config = config;
                shopBoxesData.list.Add(shopBoxInfo);
            }
            //摇出钻石宝箱并保存
            new RefreshShopBoxesCmd(app).Send();
        }

        string record = app.localStorageSystem.GetString("shop_box_buy_record");
        // Read after both branches. When nothing is saved the counts start empty, so BuyShopBoxCmd
        // prices the first purchase at the base price.
        shopBoxesData.boxBuyRecord = string.IsNullOrEmpty(record)
            ? new Dictionary<int, int>()
            : JsonConvert.DeserializeObject<Dictionary<int, int>>(record);
        // When nothing is saved, the counter starts at BOX2_AWARD_TIMES, so the first doubled open
        // is the fifth.
        shopBoxesData.ShopBox2AwardCount = app.localStorageSystem.GetInt("shop_box2_award_count", BuyShopBoxCmd.BOX2_AWARD_TIMES);
        AppLog.Log("加载商店宝箱数据");
        promise.Resolve(null);
        return promise;
    }
}
