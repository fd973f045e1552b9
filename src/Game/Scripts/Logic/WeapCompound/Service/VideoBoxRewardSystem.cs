/*
 * Opens the video box popup for a tapped box slot; WeapCompoundMediator.PointerClick creates this
 * system. DoInit puts the VideoBoxReward prefab on the UI layer and registers its mediator, which
 * closes the popup by removing this system.
 */
using System;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VideoBoxRewardSystem : BaseSystem
{
    private SlotInfo slotInfo;

    public VideoBoxRewardSystem(SlotInfo _slotInfo)
    {
        this.slotInfo = _slotInfo;
    }

    public override IPromise DoInit()
    {
        // VideoBoxRewardMediator.DoInit reads this slot back by casting systemData.
        AddSystemData(slotInfo);
        GameObject prefab = app.assetSystem.LoadGameObject("WeapCompound/Prefabs/VideoBoxReward");
        var go = UnityEngine.Object.Instantiate(prefab);
        VideoBoxRewardMediator mediator = go.GetComponent<VideoBoxRewardMediator>();
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(mediator);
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
