/*
 * Loads the level reward list from local storage under "level_reward". If the list is there, it
 * deserializes it and reattaches each entry's config by ID. If it is missing or empty, it builds
 * one unclaimed entry per player experience config and saves the result, so later calls take the
 * load branch. The command then sends the "2008" event request and returns a promise that is
 * already resolved.
 */
using cfg.common;
using cfg.extend;
using Lib.core.message;
using Lib.core.storage;
using Lib.manager;
using Newtonsoft.Json;
using RSG;
using System;

public class GetLevelRewardCmd : MsgCmd
{
    public GetLevelRewardCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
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
        string json = app.localStorageSystem.GetString("level_reward");
        if (!string.IsNullOrEmpty(json))
        {
            app.appData.levelRewardData = JsonConvert.DeserializeObject<LevelRewardData>(json);
            for (int i = 0; i < app.appData.levelRewardData.list.Count; i++)
            {
                LevelRewardInfo info = app.appData.levelRewardData.list[i];
                // config is not stored in the JSON, so it is looked up again with the saved ID.
                info.config = app.configData.playerExpConfigs[info.ID];
            }
        }
        else
        {
            for (int i = 0; i < app.configData.playerExpConfigs.Values.Count; i++)
            {
                LevelRewardInfo info = new LevelRewardInfo();
                // This assumes the config keys run from 1 to Count with no gaps; with 3 configs
                // the keys read are 1, 2 and 3.
                info.config = app.configData.playerExpConfigs[(i + 1)];
                info.ID = info.config.ID;
                info.state = false;
                info.state2 = false;
                info.commit();
                // Entries are appended to the list already in appData, which is not cleared first.
                app.appData.levelRewardData.list.Add(info);
            }
            new SaveLevelRewardCmd(app).Send();
        }

        app.cpsSystem.EventRequest("2008", "1");

        p.Resolve(null);
        return p;
    }

}
