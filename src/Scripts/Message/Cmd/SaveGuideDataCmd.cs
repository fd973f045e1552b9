/*
 * Saves the guide progress by writing appData.guideData as indented JSON under the "Guide" local
 * storage key. No server request is made, and the returned promise is resolved before Send
 * returns.
 */
using Lib.core.message;
using Lib.core.storage;
using Lib.manager;
using Newtonsoft.Json;
using RSG;
using System;

public class SaveGuideDataCmd : MsgCmd
{
    public SaveGuideDataCmd(GameApp _app) : base(_app)
    {
    }

    public void frameUpdate(float delta)
    {
    }

    public override string GetMain()
    {
        return "api/updateUserInfo";
    }

    public override string GetSub()
    {
        throw new NotImplementedException();
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> p = new Promise<object>();
        // The previous value under "Guide" is overwritten each time this runs.
        app.localStorageSystem.SetString("Guide", JsonConvert.SerializeObject(app.appData.guideData, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
