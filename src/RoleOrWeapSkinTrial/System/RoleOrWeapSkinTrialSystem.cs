/*
 * Opens the trial view on the UI layer and shows an interstitial ad on start; the mediator reads
 * its RoleOrWeapSkinTrialData from system data. Its static helpers decide whether a trial is
 * offered. getTrialConfig makes a weighted pick among trial offers for the selected hero's career
 * that are still locked. IsTrial rolls a percentage chance only when a candidate exists and no
 * guide is running.
 */
using Newtonsoft.Json;
using RSG;
using System.Collections.Generic;
using UnityEngine;

public class RoleOrWeapSkinTrialSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var go = GameObject.Instantiate(app.assetSystem.LoadGameObject("RoleOrWeapSkinTrial/Prefabs/RoleOrWeapSkinTrial"));
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<RoleOrWeapSkinTrialMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    #region 静态函数


    public static TrialConfig getTrialConfig(GameApp app)
    {
        RoleInfo roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);
        Dictionary<TrialConfig, int> dic = new Dictionary<TrialConfig, int>();
        // Keeps offers matching the career. Hero offers are dropped once that hero's status is
        // above 0, and skin offers once the skin's state is not 0; other item types pass through
        // unchecked.
        foreach (var item in app.configData.trialConfigs)
        {
            if (item.Value.Career == (int)roleInfo.config.Career)
            {
                if (item.Value.ItemType == 2)
                {
                    var role = app.appData.roles.Find(r => r.roleId == item.Value.Id);
                    if (role.status > 0)
                    {
                        continue;
                    }
                }
                else if (item.Value.ItemType == 1)
                {
                    WeaponSkinInfo weaponSkin = app.appData.weaponSkinData.GetSkinById(app, item.Value.Id);
                    if (weaponSkin.state != 0)
                    {
                        continue;
                    }
                }
                dic.Add(item.Value, item.Value.Weight);
            }
        }

        TrialConfig trialConfig = null;
        // Returns null when no offer qualifies; otherwise CalcWeightSection chooses one by Weight.
        if (dic.Count > 0)
        {
            trialConfig = Utils.CalcWeightSection(dic);
        }
        return trialConfig;
    }

    internal static bool IsTrial(GameApp app)
    {
        TrialConfig trialConfig = RoleOrWeapSkinTrialSystem.getTrialConfig(app);

        if (app.appData.guideData.isGuide || trialConfig == null)
        {
            return false;
        }

        // The int overload of Range excludes 101, so ran is 1 to 100; a config value of 30 gives a
        // 30% chance.
        int ran = UnityEngine.Random.Range(1, 101);//随机计算试用的概率
        return ran <= app.configData.gameConfig[65].Value;
    }

    #endregion

}
