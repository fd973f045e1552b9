/*
 * Adds a name label over each dropped or pickable item except coins, diamonds and exp. It listens
 * for add-item and add-can-pick-item on the entity component, and takes a label from
 * DropTextItemPool under the single key Name, with 20 made in advance under DropTextRoot. It adds
 * the label to the system and passes on the event data. DoStop destroys the pool and unsubscribes.
 */
using System;
using UnityEngine;
using RSG;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DropTextMediator : BaseMediator
{
    /// <summary>
    /// The only pool key, shared by every label.
    /// </summary>
    public const string Name = "Name";
    public Transform DropTextRoot;
    public GameObject DropTextPrefab;

    BattleData battleData;

    public override IPromise DoInit()
    {
        battleData = stageData as BattleData;
        battleData.entityComponent.regist("add-item", OnAddItem);
        battleData.entityComponent.regist("add-can-pick-item", OnAddCanPickItem);
        DropTextItemPool.Init(Name, DropTextPrefab, DropTextRoot, 20);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        DropTextItemPool.Destroy();
        battleData.entityComponent.unregist("add-item", OnAddItem);
        battleData.entityComponent.unregist("add-can-pick-item", OnAddCanPickItem);
        return base.DoStop();
    }

    private void OnAddItem(object[] obj)
    {
        var moveComponent = (obj[0] as BattleEntity).GetComponent<MoveComponent>();
        ItemInfo itemInfo = obj[1] as ItemInfo;
        // Event data as for the drop model: receiving entity, ItemInfo and a boxed Vector3 start
        // position.
        Vector3 pos = (Vector3)obj[2];

        DropTextItemMediator dropTextItemMediator = null;
        string fx = null;
        // Counts and exp get no label; every other type gets one, including equipment of any
        // quality.
        switch (itemInfo.config.Type) {
            case ItemType.Coin:
            case ItemType.Diamond:
            case ItemType.Exp:
                return;
            default:
                fx = DropTextMediator.Name;
                break;
        }
        if (fx == null)
            return;
        dropTextItemMediator = DropTextItemPool.Get(fx);
        system.AddMediator(dropTextItemMediator);
        dropTextItemMediator.SetData(fx, moveComponent, itemInfo, pos);
    }

    private void OnAddCanPickItem(object[] obj)
    {
        var pickItemEntity = obj[0] as PickItemEntity;
        var itemInfo = pickItemEntity.itemInfo;

        DropTextItemMediator dropTextItemMediator = null;
        string fx = null;
        switch (itemInfo.config.Type) {
            case ItemType.Coin:
            case ItemType.Diamond:
            case ItemType.Exp:
                return;
            default:
                fx = DropTextMediator.Name;
                break;
        }
        if (fx == null)
            return;
        dropTextItemMediator = DropTextItemPool.Get(fx);
        system.AddMediator(dropTextItemMediator);
        dropTextItemMediator.SetData(fx, pickItemEntity);
    }
}
