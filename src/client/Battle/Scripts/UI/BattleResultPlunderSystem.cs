/*
 * Loads the plunder result prefab, instantiates it into the UI layer and registers its
 * BattleResultPlunderMediator with this system.
 */
using UnityEngine;

public class BattleResultPlunderSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var go = app.assetSystem.LoadGameObject("Battle/UI/BattleResultPlunder");
        go = Object.Instantiate(go);
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<BattleResultPlunderMediator>());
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
