/*
 * Opens the sign-in UI: it instantiates the Sign1/Prefabs/SignUI prefab, places it in the UI layer
 * and registers its Sign1Mediator with this system.
 */
using RSG;
using UnityEngine;

public class Sign1System : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject go = GameObject.Instantiate(app.assetSystem.LoadGameObject("Sign1/Prefabs/SignUI"));
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<Sign1Mediator>());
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
