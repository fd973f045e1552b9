/*
 * Loads the sign-in info from local storage into app data, or creates a fresh one at group 1, day
 * 0. When creating, it carries over a day count saved by the sign1 flow under "signData", then
 * writes the new info back at once through SaveSignCmd. Reports event 2007 and resolves
 * immediately with null.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 获取签到
/// </summary>
public class GetSignCmd : MsgCmd
{
    public GetSignCmd(GameApp _app) : base(_app)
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

        string signInfo = app.localStorageSystem.GetString("sign_info");
        if (!string.IsNullOrEmpty(signInfo))
        {
            app.appData.signInfo = JsonConvert.DeserializeObject<SignInfo>(signInfo);
        }
        else
        {
            app.appData.signInfo = new SignInfo();
            app.appData.signInfo.group = 1;
            app.appData.signInfo.day = 0;
            string str = app.localStorageSystem.GetString("signData");
            if (!string.IsNullOrEmpty(str))
            {
                app.appData.sign1Data = JsonConvert.DeserializeObject<Sign1Data>(str);
                app.appData.signInfo.day = app.appData.sign1Data.signDay;
            }
            new SaveSignCmd(app).Send();
        }
        AppLog.Log("加载签到数据");
        app.cpsSystem.EventRequest("2007", "1");
        promise.Resolve(null);
        return promise;
    }
}
