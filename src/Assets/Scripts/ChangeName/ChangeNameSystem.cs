/*
 * Opens the rename panel on the UI layer and shows an interstitial ad when the system starts.
 */
using system.resource.config;
using RSG;
using UnityEngine;

public class ChangeNameSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = GameObject.Instantiate(app.assetSystem.LoadGameObject("ChangeName/Prefabs/ChangeName"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<ChangeNameMediator>());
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
