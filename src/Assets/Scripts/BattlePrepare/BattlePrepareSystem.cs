/*
 * Opens the battle-prepare screen: it loads the prefab, places a copy on the UI layer and
 * registers its BattlePrepareMediator with this system.
 */
using RSG;
using UnityEngine;

public class BattlePrepareSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var battleReadyViewGO = app.assetSystem.LoadGameObject("BattlePrepare/Prefabs/BattlePrepare");
        battleReadyViewGO = GameObject.Instantiate(battleReadyViewGO);
        app.layerSystem.addToUILayer(battleReadyViewGO.GetComponent<RectTransform>());
        AddMediator(battleReadyViewGO.GetComponent<BattlePrepareMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
