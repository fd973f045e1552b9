/*
 * Writes the whole weaponSkinData as indented JSON under the WeaponSkin key, the key
 * GetWeaponSkinDataCmd reads. The returned promise is already resolved with null.
 */
using DG.Tweening;
using Newtonsoft.Json;
using RSG;
using System;

public class SaveWeaponSkinDataCmd : MsgCmd
{
    public SaveWeaponSkinDataCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return MsgConst.USER;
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
        var promise = new Promise<object>();
        // Every save rewrites the full object, so callers change the data in memory and then Send.
        app.localStorageSystem.SetString("WeaponSkin", JsonConvert.SerializeObject(app.appData.weaponSkinData, Formatting.Indented));
        promise.Resolve(null);
        AppLog.Log.Invoke("保存武器皮肤数据");
        return promise;
    }
}
