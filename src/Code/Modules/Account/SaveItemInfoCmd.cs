/*
 * Writes the whole item data as JSON under the "item_info" key and resolves the promise with null
 * at once, since the write is synchronous.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 保存背包("item_info")
/// </summary>
public class SaveItemInfoCmd : MsgCmd
{
    public SaveItemInfoCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        app.localStorageSystem.SetString("item_info", JsonConvert.SerializeObject(app.appData.itemData));
        promise.Resolve(null);
        return promise;
    }
}
