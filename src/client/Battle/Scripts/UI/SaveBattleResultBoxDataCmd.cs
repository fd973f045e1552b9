/*
 * Saves battleResultBoxData as JSON under "battle_result_box" in local storage (boxList is
 * JsonIgnore'd, so only index and exp are saved) and returns a promise already resolved with null;
 * args are unused.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 保存每日宝刃礼盒进度("battle_result_box")
/// </summary>
public class SaveBattleResultBoxDataCmd : MsgCmd
{
    public SaveBattleResultBoxDataCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        app.localStorageSystem.SetString("battle_result_box", JsonConvert.SerializeObject(app.appData.battleResultBoxData));
        promise.Resolve(null);
        return promise;
    }
}
