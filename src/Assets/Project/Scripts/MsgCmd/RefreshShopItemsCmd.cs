/*
 * Rerolls every item shop slot. For each ShopItemInfo, Send collects all configs sharing its Pos,
 * picks one by weight, then picks a box entry for that config's ItemID that fits the player's
 * level, and writes config, item, level and quality back with receiveStatus reset to 0. It then
 * sets limitTime to now plus game config entry 7 seconds, commits, stores the slots as JSON and
 * the time in local storage, and resolves its promise with 1. secondUpdate repeats this once
 * limitTime passes.
 */
using RSG;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class RefreshShopItemsCmd : MsgCmd, UpdateAble
{
    private readonly Dictionary<ShopItemConfig, int> shopItemWeights = new Dictionary<ShopItemConfig, int>();

    public RefreshShopItemsCmd(GameApp _app) : base(_app)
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
        for (int i = 0; i < app.appData.shopItemsData.shopItemDatas.Count; i++)
        {
            ShopItemInfo shopItemInfo = app.appData.shopItemsData.shopItemDatas[i];
            // Cleared per slot so the weights hold only configs with this slot's Pos;
            // Dictionary.Add would also throw on a config already added.
            shopItemWeights.Clear();
            foreach (KeyValuePair<int, ShopItemConfig> pair in app.configData.shopItemConfigs)
            {
                // Uses the slot's current config Pos, so each slot keeps its position across
                // rerolls.
                if (pair.Value.Pos == shopItemInfo.config.Pos)
                {
                    shopItemWeights.Add(pair.Value, pair.Value.Weight);
                }
            }
            ShopItemConfig config = Utils.CalcWeightSection(shopItemWeights);
            List<BoxConfig> bagItems = app.configData.boxByBoxIdConfigs[config.ItemID];
            bagItems = bagItems.FindAll(box =>
                box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0);
            // When no entry fits or the picked entry has ItemId 0, the slot is left as it was,
            // keeping its old item and receiveStatus.
            if (bagItems.Count > 0)
            {
                BoxConfig boxConfig = Utils.GetItemByWeight(bagItems);
                if (boxConfig.ItemId != 0)
                {
                    shopItemInfo.id = config.ID;
                    shopItemInfo.config = config;
                    shopItemInfo.itemId = boxConfig.ItemId;
                    shopItemInfo.level = boxConfig.Level;
                    shopItemInfo.quality = boxConfig.Quality;
                    shopItemInfo.receiveStatus = 0;
                    shopItemInfo.commit();
                }
            }
        }
        app.appData.shopItemsData.limitTime =
            app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
        app.appData.shopItemsData.commit();
        //持久化
        string shopItems = JsonConvert.SerializeObject(app.appData.shopItemsData.shopItemDatas, Formatting.Indented);
        app.localStorageSystem.SetString("shop_items", shopItems);
        app.localStorageSystem.SetFloat("shop_item_refresh_time", app.appData.shopItemsData.limitTime);
        // The promise is already resolved when the caller receives it, after all slots and the new
        // limitTime are saved.
        promise.Resolve(1);
        return promise;
    }

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
        if (app.appData.shopItemsData.limitTime <= app.updateSystem.localTime)
        {
            app.appData.shopItemsData.limitTime =
                app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
            app.appData.shopItemsData.commit();
            Send();
        }
    }
}
