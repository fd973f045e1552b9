/*
 * Shows a 3D preview of a newly obtained weapon. UIWeaponMediator listens on mergeData for
 * "show-new-weapon", and each notification replaces the model under ModelParent with the prefab
 * named by the ItemConfig passed as the first argument. The listener is added in DoInit and
 * removed in DoStop, so notifications only arrive between those two calls. Position and scale are
 * tuned per weapon type, and every model gets the same 15-degree tilt on X.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using RSG;

public class UIWeaponMediator : BaseMediator
{
    public Transform ModelParent;
    Transform weapon;
    public override IPromise DoInit()
    {
        app.appData.mergeData.regist("show-new-weapon", OnNewWeaponChange);
        return base.DoInit();
    }


    public override IPromise DoStart()
    {

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.appData.mergeData.unregist("show-new-weapon", OnNewWeaponChange);
        return base.DoStop();
    }

    void OnNewWeaponChange(object[] obj)
    {
        // The previous model is destroyed before the config is checked, so a config whose Res is
        // the string "null" clears the preview and leaves it empty.
        if (weapon != null)
        {
            UnityEngine.Object.Destroy(weapon.gameObject);
            weapon = null;
        }
        ItemConfig config = obj[0] as ItemConfig;
        if (config.Res == "null")
        {
            return;
        }
        weapon = UnityEngine.Object.Instantiate(app.assetSystem.LoadGameObject(config.Res)).transform;
        weapon.transform.SetParent(ModelParent);
        // Example: an Axe sits at the parent origin at 0.6 scale, while a Sword drops 0.3 units on
        // Y at full scale.
        switch (config.WeaponType)
        {
            case WeaponType.Sword:
                weapon.transform.localPosition = new Vector3(0, -0.3f, 0);
                weapon.transform.localScale = Vector3.one;
                break;
            case WeaponType.Axe:
                weapon.transform.localPosition = Vector3.zero;
                weapon.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                break;
            case WeaponType.Wand:
                weapon.transform.localPosition = Vector3.zero;
                weapon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                break;
            case WeaponType.Dagger:
                weapon.transform.localPosition = new Vector3(0, -0.2f, 0);
                weapon.transform.localScale = Vector3.one;
                break;
            default:
                weapon.transform.localPosition = Vector3.zero;
                weapon.transform.localScale = Vector3.one;
                break;
        }
        weapon.transform.localEulerAngles = new Vector3(15, 0, 0);
    }

   
}
