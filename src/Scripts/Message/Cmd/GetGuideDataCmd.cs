/*
 * Loads the guide progress stored under the local storage key Guide into appData.guideData. A
 * fresh GuideData is used when nothing is stored, and the promise resolves at once with null.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 读取新手引导进度("Guide", 由 SaveGuideDataCmd 写入)
/// </summary>
public class GetGuideDataCmd : MsgCmd
{
    public GetGuideDataCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> p = new Promise<object>();
        string json = app.localStorageSystem.GetString("Guide");
        if (!string.IsNullOrEmpty(json))
        {
            app.appData.guideData = JsonConvert.DeserializeObject<GuideData>(json);
        }
        else
        {
            app.appData.guideData = new GuideData();
        }
        AppLog.Log("加载引导数据");
        p.Resolve(null);
        return p;
    }
}
