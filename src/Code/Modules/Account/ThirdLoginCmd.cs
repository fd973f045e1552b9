/*
 * Copies the device identifier into userInfo.token, logs it and returns a promise already resolved
 * with that token. No network call is made.
 */
using RSG;

/// <summary>
/// 平台登录的替身: 没有平台账号, 设备id就是账号(存进 userInfo.token)
/// </summary>
public class ThirdLoginCmd : MsgCmd
{
    public ThirdLoginCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        app.appData.userInfo.token = app.deviceSystem.deviceInfo.device;
        AppLog.Log("登录账号: " + app.appData.userInfo.token);
        promise.Resolve(app.appData.userInfo.token);
        return promise;
    }
}
