/*
 * Opens the dial screen: DoInit instantiates the DialUI prefab, places it on the UI layer and
 * registers its DialMediator. DoStart calls the ad system's ShowScreenInsertion before the base
 * start.
 */
using DG.Tweening;
using RSG;
using UnityEngine;

public class DialSystem : BaseSystem
{
    public override IPromise DoInit()
    {   
        var obj = Object.Instantiate(app.assetSystem.LoadGameObject("Dial/Prefabs/DialUI"));
        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        AddMediator(obj.GetComponent<DialMediator>());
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
