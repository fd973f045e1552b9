/*
 * Writes the user info as JSON under the "user_info" key and returns a promise that is already
 * resolved with null.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 保存玩家信息("user_info")
/// </summary>
public class SaveUserInfoCmd : MsgCmd
{
    public SaveUserInfoCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        app.localStorageSystem.SetString("user_info", JsonConvert.SerializeObject(app.appData.userInfo));
        promise.Resolve(null);
        return promise;
    }
}
