/*
 * Opens the leaderboard. DoInit instantiates the RankView prefab into the UI layer and registers
 * its RankMediator and DiamondEffectMediator with this system. DoStart calls
 * app.adSystem.ShowScreenInsertion before the base start runs.
 */
using RSG;
using UnityEngine;

public class RankSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var item = Object.Instantiate(app.assetSystem.LoadGameObject("Rank/Prefabs/RankView"));
        app.layerSystem.addToUILayer(item.GetComponent<RectTransform>());
        AddMediator(item.GetComponent<RankMediator>());
        // GetComponent searches only the prefab root, so both mediators must sit on that root
        // object.
        var diamondEffect = item.GetComponent<DiamondEffectMediator>();
        AddMediator(diamondEffect);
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
