/*
 * Fills appData.shopFreeData.list from the "shop_free" JSON. On first run it builds slots 1 to 4
 * instead and writes them back at once, so BuyFreeItemCmd later rewrites a key that already
 * exists. The promise resolves null before Send returns.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 读取商店的4个每日免费格("shop_free"): 1 免费钻石, 2 看视频钻石, 3 免费金币, 4 看视频金币
/// </summary>
public class GetFreeItemsCmd : MsgCmd
{
    public GetFreeItemsCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        string json = app.localStorageSystem.GetString("shop_free");
        // An empty saved string counts as no save, the same as a missing key.
        if (!string.IsNullOrEmpty(json))
        {
            app.appData.shopFreeData.list = JsonConvert.DeserializeObject<List<ShopFreeInfo>>(json);
        }
        else
        {
            app.appData.shopFreeData.list = new List<ShopFreeInfo>();
            for (int id = 1; id <= 4; id++)
            {
                ShopFreeInfo shopFreeInfo = new ShopFreeInfo();
                shopFreeInfo.id = id;
                app.appData.shopFreeData.list.Add(shopFreeInfo);
            }
            app.localStorageSystem.SetString("shop_free", JsonConvert.SerializeObject(app.appData.shopFreeData.list));
        }
        AppLog.Log("加载商店免费数据");
        promise.Resolve(null);
        return promise;
    }
}
