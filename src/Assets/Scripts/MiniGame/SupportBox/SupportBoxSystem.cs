/*
 * Instantiates the support-box view prefab into the UI layer and registers its mediator. Starting
 * the system also calls ShowScreenInsertion on the ad system.
 */
using RSG;
using UnityEngine;

public class SupportBoxSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject go = GameObject.Instantiate(app.assetSystem.LoadGameObject("SupportBox/Prefabs/SupportBoxView"));
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<SupportBoxMediator>());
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
