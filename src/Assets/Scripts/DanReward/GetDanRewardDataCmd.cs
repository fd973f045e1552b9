/*
 * Loads the dan reward list from local storage, or builds and saves a fresh one. Saved entries get
 * their config reattached by id, and missing higher levels are appended, so the list has one entry
 * for each of ids 1 to danConfigs.Count. The returned promise is already resolved with null.
 */
using Newtonsoft.Json;
using System;
using RSG;
using UnityEngine;
using UnityEngine.Networking;

public class GetDanRewardDataCmd : MsgCmd
{
    public GetDanRewardDataCmd(GameApp _app) : base(_app)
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
        string danInfo = app.localStorageSystem.GetString("dan_info");
        if (!string.IsNullOrEmpty(danInfo))
        {
            // The JSON replaces the list in place, so the order in storage is the order used
            // below.
            app.appData.danRewardData.list = JsonConvert.DeserializeObject<System.Collections.Generic.List<DanRewardInfo>>(danInfo);
            for (int i = 0; i < app.appData.danRewardData.list.Count; i++)
            {
                DanRewardInfo data = app.appData.danRewardData.list[i];
                // Reattaches config, which is not stored, by each entry's saved id.
                data.config = app.configData.danConfigs[data.id];
            }
            // Appends ids from the saved count plus one; with 5 saved entries and 8 configs, ids
            // 6, 7 and 8 are added unclaimed. This relies on saved ids running 1 to N without
            // gaps.
            for (int i = app.appData.danRewardData.list.Count + 1; i <= app.configData.danConfigs.Count; i++)
            {
                app.appData.danRewardData.list.Add(new DanRewardInfo { id = i, config = app.configData.danConfigs[i] });
            }
        }
        else
        {
            // With no saved data, every level from 1 to danConfigs.Count starts unclaimed.
            app.appData.danRewardData = new DanRewardData();
            for (int i = 1; i <= app.configData.danConfigs.Count; i++)
            {
                DanRewardInfo data = new DanRewardInfo();
                data.id = i;
                data.config = app.configData.danConfigs[i];
                // A new entry is already false, so this assignment raises no change event.
                data.state = false;
                data.commit();
                app.appData.danRewardData.list.Add(data);
            }
            // Writes the new list at once so later loads take the saved path.
            new SaveUserDanInfoCmd(app).Send();
        }
        AppLog.Log("段位数据加载完成");

        app.cpsSystem.EventRequest("2009", "1");
        promise.Resolve(null);
        return promise;
    }

}
