/*
 * Loads weapon skin data from local storage under the WeaponSkin key. When saved JSON exists, it
 * replaces app.appData.weaponSkinData, drops entries whose ID is no longer in skinConfigs,
 * attaches each remaining config, and then adds entries for new configs. When nothing is saved, it
 * fills the existing object from configs and saves it at once. The returned promise is already
 * resolved with null.
 */
using DG.Tweening;
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetWeaponSkinDataCmd : MsgCmd
{
    public GetWeaponSkinDataCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        throw new NotImplementedException();
    }

    public override string GetSub()
    {
        throw new NotImplementedException();
    }

    public override void Receive(params object[] args)
    {
        throw new NotImplementedException();
    }

    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();
        string weaponSkinStr = app.localStorageSystem.GetString("WeaponSkin");
        if (!string.IsNullOrEmpty(weaponSkinStr))
        {
            app.appData.weaponSkinData = JsonConvert.DeserializeObject<WeaponSkinData>(weaponSkinStr);
            app.appData.weaponSkinData.commit();
            foreach (KeyValuePair<WeaponType, List<WeaponSkinInfo>> list in app.appData.weaponSkinData.weaponSkins)
            {
                // Removing unknown IDs first keeps the skinConfigs lookup below from throwing
                // KeyNotFoundException.
                list.Value.RemoveAll(skin => !app.configData.skinConfigs.ContainsKey(skin.ID));
                for (int i = 0; i < list.Value.Count; i++)
                {
                    // Each remaining entry gets its config from skinConfigs by ID.
                    list.Value[i].config = app.configData.skinConfigs[list.Value[i].ID];
                }
            }
            createWeaponSkins(app.appData.weaponSkinData.weaponSkins);
        }
        else
        {
            // With no saved data, the in-memory object is filled from configs and written out, so
            // the next load takes the saved branch.
            createWeaponSkins(app.appData.weaponSkinData.weaponSkins);
            new SaveWeaponSkinDataCmd(app).Send();
        }
        AppLog.Log.Invoke("武器皮肤数据");
        promise.Resolve(null);
        return promise;
    }

    /// <summary>
    /// Adds one WeaponSkinInfo for each config not already in its type's list, creating the list
    /// the first time a type appears. Existing entries keep their saved state.
    /// </summary>
    private void createWeaponSkins(Dictionary<WeaponType, List<WeaponSkinInfo>> weaponSkins)
    {
        foreach (SkinConfig config in app.configData.skinConfigs.Values)
        {
            if (!weaponSkins.ContainsKey(config.Type))
            {
                weaponSkins[config.Type] = new List<WeaponSkinInfo>();
            }
            if (WeaponSkinData.GetSkinById(weaponSkins[config.Type], config.ID) == null)
            {
                WeaponSkinInfo weaponSkin = new WeaponSkinInfo(config);
                weaponSkins[config.Type].Add(weaponSkin);
            }
        }
    }
}
