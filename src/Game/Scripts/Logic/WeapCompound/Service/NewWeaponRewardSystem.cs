/*
 * Opens the new-weapon reward popup. DoInit stores the given slot as system data, instantiates the
 * NewWeaponReward prefab, puts it on the UI layer and registers its NewWeaponRewardMediator. Start
 * and stop add nothing beyond the base class.
 */
using System;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NewWeaponRewardSystem : BaseSystem
{
    private SlotInfo slotInfo;

    public NewWeaponRewardSystem(SlotInfo _slotInfo)
    {
        this.slotInfo = _slotInfo;
    }

    public override IPromise DoInit()
    {
        AddSystemData(slotInfo);
        GameObject prefab = app.assetSystem.LoadGameObject("WeapCompound/Prefabs/NewWeaponReward");
        var go = UnityEngine.Object.Instantiate(prefab);
        NewWeaponRewardMediator mediator = go.GetComponent<NewWeaponRewardMediator>();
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
