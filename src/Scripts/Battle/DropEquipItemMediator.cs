/*
 * Equipment drop that, before the shared drop setup, shows only the child model whose list index
 * matches the item's EquipType value. For example, a value of 2 turns on equips[2] and hides the
 * rest; null slots are skipped, and a value beyond the list hides them all.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;

public class DropEquipItemMediator : DropItemMediator
{
    [SerializeField]
    private List<GameObject> equips;
    public override IPromise DoInit()
    {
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

    public override void SetData(string fx, MoveComponent moveComponent, ItemInfo itemInfo, Vector3 pos)
    {
        for (int i = 0; i < equips.Count; i++) {
            if (equips[i] != null) {
                equips[i].SetActive(i == (int)itemInfo.config.EquipType);
            }        
        }
        base.SetData(fx, moveComponent, itemInfo, pos);
    }
}
