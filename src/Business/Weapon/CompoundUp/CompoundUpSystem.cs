/*
 * Opens the compound-upgrade panel for one slot. The SlotInfo given to the constructor becomes the
 * system data, the panel prefab is placed on the UI layer, and its CompoundUpMediator is
 * registered, so the slot must be supplied before DoInit runs.
 */
using RSG;
using StateMachine;
using UnityEngine;


public class CompoundUpSystem : BaseSystem
{
    SlotInfo slotInfo;
    public CompoundUpSystem(SlotInfo _slotInfo)
    {
        slotInfo = _slotInfo;
    }
    public override IPromise DoInit()
    {
        AddSystemData(slotInfo);
        GameObject compoundUpGo=GameObject.Instantiate(app.assetSystem.LoadGameObject("WeapCompound/Prefabs/CompoundUpGrade"));
        CompoundUpMediator compoundUpMediator=compoundUpGo.GetComponent<CompoundUpMediator>();
        app.layerSystem.addToUILayer(compoundUpGo.GetComponent<RectTransform>());
        AddMediator(compoundUpMediator);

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
