/*
 * Serializes the whole mergeData with Json.NET into local storage under "merge_info", the key
 * GetMergeCmd reads, and resolves the promise immediately with null.
 */
using RSG;
using System;
using System.Numerics;
using Newtonsoft.Json;

public class SaveMergeCmd : MsgCmd
{
    public SaveMergeCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new System.NotImplementedException();
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>(); 
        app.localStorageSystem.SetString("merge_info", JsonConvert.SerializeObject(app.appData.mergeData));
        promise.Resolve(null);
        return promise;
    }

}
