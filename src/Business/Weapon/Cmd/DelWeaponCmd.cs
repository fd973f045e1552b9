/*
 * Sells the item in the slot at index args[0]. Its config Gold is parsed as a BigInteger and added
 * to the coin string, the slot is emptied, and the merge data is written to "merge_info" in the
 * same way SaveMergeCmd does.
 */
using RSG;
using System;
using System.Numerics;
using Newtonsoft.Json;

public class DelWeaponCmd : MsgCmd
{
    public DelWeaponCmd(GameApp _app) : base(_app)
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
        SlotInfo slot = app.appData.mergeData.slots[(int)args[0]];
        app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + BigInteger.Parse(slot.propItemInfo.config.Gold)).ToString();
        app.appData.userInfo.commit();
        slot.propItemInfo = null;
        slot.commit();
        app.localStorageSystem.SetString("merge_info", JsonConvert.SerializeObject(app.appData.mergeData));
        promise.Resolve(null);
        return promise;
    }
}
