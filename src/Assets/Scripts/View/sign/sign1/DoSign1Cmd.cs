/*
 * Records one claim in the sign1 flow. args[0] is the Sign1Info of the claimed day, and args[1]
 * picks the flag: true sets state2, false sets state. The day counter advances only on the first
 * claim of a calendar day. After that, the sign time, STATE_CHANGE and the JSON under "signData"
 * are updated.
 */
using Newtonsoft.Json;
using RSG;
using System;

public class DoSign1Cmd : MsgCmd
{
    public DoSign1Cmd(GameApp _app) : base(_app)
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

        Sign1Info info = args[0] as Sign1Info;
        if ((bool)args[1])
        {
            info.state2 = true;
            if (info.config.Group == 1)
            {
                // Events use signDay before it advances: with signDay 2 this branch sends "11109"
                // and the other branch sends "11102".
                app.cpsSystem.EventRequest("" + (11107 + app.appData.sign1Data.signDay), "1");
            }
        }
        else
        {
            info.state = true;
            if (info.config.Group == 1)
            {
                app.cpsSystem.EventRequest("" + (11100 + app.appData.sign1Data.signDay), "1");
            }
        }
        info.commit();

        // A second claim on the same day, such as taking state2 after state, leaves signDay
        // unchanged.
        if (!DateTime.Now.SameDay(new DateTime(app.appData.sign1Data.lastSignTime)))
        {
            app.appData.sign1Data.signDay++;
        }

        app.appData.sign1Data.lastSignTime = DateTime.Now.Ticks;
        app.appData.sign1Data.StateChange();
        app.appData.sign1Data.commit();

        app.localStorageSystem.SetString("signData", JsonConvert.SerializeObject(app.appData.sign1Data, Formatting.Indented));

        AppLog.Log("签到");
        promise.Resolve(null);
        return promise;
    }
}
