/*
 * Loads the daily box progress from local storage into appData and resolves at once with null.
 * When nothing is stored, it starts from a fresh BattleResultBoxData and saves that immediately.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 读取每日宝刃礼盒进度("battle_result_box")
/// </summary>
public class GetBattleResultBoxDataCmd : MsgCmd
{
    public GetBattleResultBoxDataCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        string json = app.localStorageSystem.GetString("battle_result_box");
        if (!string.IsNullOrEmpty(json))
        {
            // boxList is JsonIgnore, so a loaded object keeps its default list and only index and
            // exp come from storage.
            app.appData.battleResultBoxData = JsonConvert.DeserializeObject<BattleResultBoxData>(json);
        }
        else
        {
            app.appData.battleResultBoxData = new BattleResultBoxData();
            new SaveBattleResultBoxDataCmd(app).Send();
        }
        AppLog.Log("加载宝刃礼盒数据");
        promise.Resolve(null);
        return promise;
    }
}
