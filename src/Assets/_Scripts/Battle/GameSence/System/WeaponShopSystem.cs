/*
 * Opens the weapon shop. DoInit instantiates the shop prefab, adds it to the UI layer and
 * registers its WeaponShopMediator. DoStart shows a screen insertion ad each time the system
 * starts.
 */
using UnityEngine;

public class WeaponShopSystem : BaseSystem
{
    public override RSG.IPromise DoInit()
    {
        GameObject weaponShop = Instantiate(app.assetSystem.LoadGameObject("WeaponShop/Prefabs/WeaponShop"));
        app.layerSystem.addToUILayer(weaponShop.GetComponent<RectTransform>());
        AddMediator(weaponShop.GetComponent<WeaponShopMediator>());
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
