/*
 * Loads or creates the sign1 data and attaches each day's SignConfig, which is not saved with it.
 * Stored data that reached day 7 or more moves to group 2, with the day count and both claim flags
 * reset. Fresh data starts at group 1 with one unclaimed Sign1Info per group config. Reports event
 * 2007 and resolves at once with null.
 */
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections.Generic;
using System.Linq;

public class GetSign1Cmd : MsgCmd
{
    public GetSign1Cmd(GameApp _app) : base(_app)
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

        string str = app.localStorageSystem.GetString("signData");
        if (!string.IsNullOrEmpty(str))
        {
            app.appData.sign1Data = JsonConvert.DeserializeObject<Sign1Data>(str);
            // Example: a save with signDay 7 in group 1 comes back as group 2, day 0, with every
            // flag false.
            if (app.appData.sign1Data.signDay >= 7)
            {
                app.appData.sign1Data.group = 2;
                app.appData.sign1Data.signDay = 0;
                for (int i = 0; i < app.appData.sign1Data.list.Count; i++)
                {
                    app.appData.sign1Data.list[i].state = false;
                    app.appData.sign1Data.list[i].state2 = false;
                    app.appData.sign1Data.list[i].commit();
                }
            }

            List<SignConfig> configs = FindSignGroup(app.appData.sign1Data.group);
            for (int i = 0; i < configs.Count; i++)
            {
                // Configs are attached by position, so the saved list needs at least as many
                // entries as the group has configs; entry i gets day i + 1 and configs[i].
                Sign1Info info = app.appData.sign1Data.list[i];
                info.day = i + 1;
                info.config = configs[info.day - 1];
            }
        }
        else
        {
            // This branch writes into the existing sign1Data object rather than creating a new
            // one.
            app.appData.sign1Data.group = 1;
            app.appData.sign1Data.signDay = 0;

            List<SignConfig> configs = FindSignGroup(app.appData.sign1Data.group);
            for (int i = 0; i < configs.Count; i++)
            {
                Sign1Info info = new Sign1Info();
                info.config = configs[i];
                info.day = i + 1;
                info.state = false;
                info.state2 = false;
                info.commit();
                app.appData.sign1Data.list.Add(info);
            }
        }
        AppLog.Log("加载签到数据");
        app.cpsSystem.EventRequest("2007", "1");
        promise.Resolve(null);
        return promise;
    }

    private List<SignConfig> FindSignGroup(int group)
    {
        // Returns the configs of one group in the order the config dictionary enumerates its
        // values.
        List<SignConfig> configs = app.configData.signConfig.Values.ToList();
        List<SignConfig> newConfigs = new List<SignConfig>();
        for (int i = 0; i < configs.Count; i++)
        {
            if (configs[i].Group == group)
            {
                newConfigs.Add(configs[i]);
            }
        }

        return newConfigs;
    }
}
