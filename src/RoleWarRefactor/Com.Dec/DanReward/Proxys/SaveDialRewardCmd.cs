/*
 * Uses up one free dial spin locally and resolves at once with null. It commits the user info and
 * writes the remaining count as JSON under the dial_record storage key.
 */
using Newtonsoft.Json;
using Rebirth.Log;
using RSG;

public class SaveDialRewardCmd : MsgCmd
{
    public SaveDialRewardCmd(GameApp _app): base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void  Receive(params object[] args)
    {
        
    }

    public override IPromise<object> Send(params object[] args)
    {
        var result = new Promise<object>();
        // At zero the count stays at zero, so spins paid by item or ad leave it unchanged.
        if (app.appData.userInfo.dialFree > 0)
        {
            app.appData.userInfo.dialFree--;
        }
        app.appData.userInfo.commit();
        app.localStorageSystem.SetString("dial_record", JsonConvert.SerializeObject(app.appData.userInfo.dialFree, Formatting.Indented));
        result.Resolve(null);
        return result;
    }
}
