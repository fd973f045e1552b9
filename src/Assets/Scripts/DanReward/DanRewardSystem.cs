/*
 * Opens the dan reward panel on the UI layer and shows an interstitial ad when the system starts.
 */
using system.data;
using system.resource.config;
using RSG;
using UnityEngine;

public class DanRewardSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = GameObject.Instantiate(app.assetSystem.LoadGameObject("DanReward/Prefabs/DanRewardUI"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<DanRewardMediator>());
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
