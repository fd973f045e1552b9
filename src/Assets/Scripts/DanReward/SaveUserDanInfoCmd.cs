/*
 * Writes the dan reward list to local storage as indented JSON under "dan_info", the key
 * GetDanRewardDataCmd reads, and returns an already-resolved promise.
 */
using Newtonsoft.Json;
using System;
using RSG;
using UnityEngine;
using UnityEngine.Networking;


public class SaveUserDanInfoCmd : MsgCmd
{
    public SaveUserDanInfoCmd(GameApp _app) : base(_app)
    {

    }
    public void frameUpdate(float delta)
    {
    }
    public override string GetMain()
    {
        return "";
    }
    public override string GetSub()
    {
        throw new NotSupportedException();
    }
    public override void Receive(params object[] args)
    {

    }
    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();
        // Serializes the whole list each time, so one claim rewrites every level's state.
        app.localStorageSystem.SetString("dan_info", JsonConvert.SerializeObject(app.appData.danRewardData.list, Formatting.Indented));

        promise.Resolve(null);
        return promise;
    }

}
