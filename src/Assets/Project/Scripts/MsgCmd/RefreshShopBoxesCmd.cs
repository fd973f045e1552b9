/*
 * Rerolls the first shop box slot. Send picks a position-4 config by weight from ShopBoxesData's
 * table, writes its id and config into list[0], sets woodTime to now plus game config entry 7
 * seconds, and saves the box list as JSON plus the refresh time in local storage. secondUpdate
 * runs the same refresh once woodTime has passed.
 */
using RSG;
using System.Collections.Generic;
using Newtonsoft.Json;

public class RefreshShopBoxesCmd : MsgCmd, UpdateAble
{
    private readonly Dictionary<ShopItemConfig, int> shopBoxWeights = new Dictionary<ShopItemConfig, int>();

    public RefreshShopBoxesCmd(GameApp _app) : base(_app)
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
        // Cleared first because Dictionary.Add throws on a key already present, which would happen
        // when the same command sends twice.
        shopBoxWeights.Clear();
        foreach (KeyValuePair<int, ShopItemConfig> pair in app.appData.shopBoxesData.shopItemConfigs)
        {
            if (pair.Value.Pos == 4)
            {
                shopBoxWeights.Add(pair.Value, pair.Value.Weight);
            }
        }
        ShopItemConfig config = Utils.CalcWeightSection(shopBoxWeights);
        ShopBoxInfo shopBoxInfo = app.appData.shopBoxesData.list[0];
        shopBoxInfo.id = config.ID;
        shopBoxInfo.config = config;
        shopBoxInfo.commit();
        // Committed after the box so listeners of TIME_CHANGE see the rerolled list[0].
        app.appData.shopBoxesData.woodTime =
            app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
        app.appData.shopBoxesData.commit();
        //持久化
        string shopItems = JsonConvert.SerializeObject(app.appData.shopBoxesData.list, Formatting.Indented);
        app.localStorageSystem.SetString("shop_boxes", shopItems);
        app.localStorageSystem.SetFloat("shop_box_refresh_time",
            app.appData.shopBoxesData.woodTime);
        // Returns null rather than a promise, so a caller cannot chain Then on this result.
        return null;
    }

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
        if (app.appData.shopBoxesData.woodTime <= app.updateSystem.localTime)
        {
            app.appData.shopBoxesData.woodTime =
                app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
            app.appData.shopBoxesData.commit();
            Send();
        }
    }
}
