/*
 * Changes the UI language locally, with no request: Send casts its first argument to LanguageType
 * and assigns it to the shared language data. It then commits so change handlers run
 * synchronously, and returns a promise that is already resolved with null.
 */
using Newtonsoft.Json;
using RSG;
using UnityEngine;

public class ChangLanguageCmd : MsgCmd
{
    public ChangLanguageCmd(GameApp _app) : base(_app){}

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        return "";
    }

    public override void Receive(params object[] args){}

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();

        app.appData.languageData.LanguageType = (LanguageType)args[0];

        app.appData.languageData.commit();
        promise.Resolve(null);

        return promise;
    }
}
