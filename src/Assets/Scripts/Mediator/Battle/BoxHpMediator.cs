/*
 * Keeps one pooled health-bar item per box. DoInit subscribes to the entity list's events, fills
 * BoxHpPool from the box prefab under BoxHpRoot, and then creates items for boxes that already
 * exist. Each add takes an item from the pool, registers it with the system, binds it to the box
 * and records it in usedBoxHP. Removal finds the recorded items bound to the removed entity and
 * hands them back to the system.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxHpMediator : BaseMediator
{
    List<BoxHpItemMediator> usedBoxHP = new List<BoxHpItemMediator>();
    BattleData battleData;
    public const string BOX_HP_PREFAB_PATH = "Battle/Prefabs/Role/BOXHPPrefab";
    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        battleData.entityComponent.regist("add-box", OnAddBox);
        battleData.entityComponent.regist("remove-player", OnRemoveBox);
        BoxHpPool.Init(app.assetSystem.LoadGameObject(BOX_HP_PREFAB_PATH),BoxHpRoot, 10);
        // Boxes that existed before the subscription never raised add-box. They are fed through
        // OnAddBox by hand, using the same one-element argument layout.
        foreach (var item in battleData.entityComponent.boxes)
        {
            object[] args = { item };
            OnAddBox(args);
        }
        return base.DoInit();
    }

    public Transform BoxHpRoot;
    public override RSG.IPromise DoStart()
    {
       

        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        BoxHpPool.Destroy();
        battleData.entityComponent.unregist("add-box", OnAddBox);
        battleData.entityComponent.unregist("remove-player", OnRemoveBox);
        return base.DoStop();
    }

    void OnAddBox(object[] args)
    {
        var box = args[0] as BoxEntity;
        var mediator = BoxHpPool.Get();
        system.AddMediator(mediator);
        mediator.boxEntity = box;
        usedBoxHP.Add(mediator);
    }
    void OnRemoveBox(object[] args)
    {
        for (int i = 0; i < usedBoxHP.Count; i++)
        {
            if (usedBoxHP[i].boxEntity == args[0])
            {
                system.RemoveBean(usedBoxHP[i]);
                usedBoxHP.Remove(usedBoxHP[i]);
            }
        }
    }
}
