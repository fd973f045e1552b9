/*
 * Writes the current sign-in info to local storage as indented JSON under "sign_info", the key
 * GetSignCmd reads, and resolves at once with null.
 */
using Newtonsoft.Json;
using RSG;

public class SaveSignCmd : MsgCmd
{
    public SaveSignCmd(GameApp _app) : base(_app)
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

        app.localStorageSystem.SetString("sign_info", JsonConvert.SerializeObject(app.appData.signInfo, Formatting.Indented));

        AppLog.Log("保存签到数据");
        promise.Resolve(null);
        return promise;
    }
}
