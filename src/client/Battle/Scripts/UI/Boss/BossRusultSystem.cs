/*
 * Loads the boss result prefab, instantiates it into the UI layer and registers its
 * BossRusultMediator.
 */
using UnityEngine;

public class BossRusultSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var go = app.assetSystem.LoadGameObject("Battle/UI/Boss/BossResult");
        go = Object.Instantiate(go);
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<BossRusultMediator>());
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
