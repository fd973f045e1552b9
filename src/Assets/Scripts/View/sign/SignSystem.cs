/*
 * Creates the sign-in window by instantiating its prefab onto the UI layer and registering its
 * SignMediator; starting the system shows a screen insertion ad.
 */
using RSG;
using UnityEngine;

public class SignSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject go = GameObject.Instantiate(app.assetSystem.LoadGameObject("Sign/Prefabs/Sign"));
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());

        AddMediator(go.GetComponent<SignMediator>());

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
