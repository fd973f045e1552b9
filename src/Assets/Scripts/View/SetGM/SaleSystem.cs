/*
 * Builds the bulk-sale window by instantiating its prefab, placing it on the UI layer and
 * registering the SaleMedaitor and DiamondEffectMediator it carries; starting the system shows a
 * screen insertion ad.
 */
using RSG;
using UnityEngine;

public class SaleSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject go = Object.Instantiate(app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/WinBulkSale"));
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());

        AddMediator(go.GetComponent<SaleMedaitor>());
        AddMediator(go.GetComponent<DiamondEffectMediator>());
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
}
