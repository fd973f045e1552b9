/*
 * Writes the full hero list as JSON under the "role_info" key and returns a promise that is
 * already resolved with null.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 保存英雄("role_info")
/// </summary>
public class SaveRoleInfoCmd : MsgCmd
{
    public SaveRoleInfoCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        app.localStorageSystem.SetString("role_info", JsonConvert.SerializeObject(app.appData.roles));
        promise.Resolve(null);
        return promise;
    }
}
