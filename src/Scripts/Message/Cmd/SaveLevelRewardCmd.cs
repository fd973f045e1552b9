/*
 * Writes appData.levelRewardData as indented JSON under "level_reward", the key that
 * GetLevelRewardCmd reads. Each entry's config is left out because of JsonIgnore. The promise
 * resolves before Send returns.
 */
using Lib.core.message;
using Lib.core.storage;
using Lib.manager;
using Newtonsoft.Json;
using RSG;
using System;

public class SaveLevelRewardCmd : MsgCmd
{
    public SaveLevelRewardCmd(GameApp _app) : base(_app)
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
        app.localStorageSystem.SetString("level_reward", JsonConvert.SerializeObject(app.appData.levelRewardData, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
