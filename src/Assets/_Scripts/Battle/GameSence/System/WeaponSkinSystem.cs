/*
 * Opens the weapon skin panel. DoInit instantiates its prefab, adds it to the UI layer and
 * registers its WeaponSkinMediator. DoStart shows a screen insertion ad each time the system
 * starts.
 */
using UnityEngine;

public class WeaponSkinSystem : BaseSystem
{
    public override RSG.IPromise DoInit()
    {
        GameObject weaponSkin = Instantiate(app.assetSystem.LoadGameObject("WeaponSkin/Prefabs/WeaponSkin"));
        app.layerSystem.addToUILayer(weaponSkin.GetComponent<RectTransform>());
        AddMediator(weaponSkin.GetComponent<WeaponSkinMediator>());
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion();
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }
}
