/*
 * Opens the reward popup and shows an interstitial ad on start. The RewardData passed to the
 * constructor is registered as system data before the RewardUI prefab's mediator is added on the
 * top layer.
 */
using RSG;
using UnityEngine;

public class RewardSystem : BaseSystem
{
    private RewardData rewardData;
    public RewardSystem(RewardData _rewardData)
    {
        rewardData = _rewardData;
    }
    public override IPromise DoInit()
    {
        this.AddSystemData(rewardData);
        var go = GameObject.Instantiate(app.assetSystem.LoadGameObject("Reward/Prefabs/RewardUI"));
        this.app.layerSystem.addToTopLayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<RewardMediator>());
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
