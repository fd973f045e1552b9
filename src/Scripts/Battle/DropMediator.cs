/*
 * Spawns pooled drop models for items. DoInit fills DropItemPool with one pool per fx key under
 * DropRoot. On add-item (receiving entity, ItemInfo, world position) or add-can-pick-item
 * (PickItemEntity), it maps the item to an fx key, takes an instance, adds it to the system and
 * starts it in flying or waiting mode. DoStop destroys the pools and unsubscribes.
 */
using System;
using UnityEngine;
using RSG;
using UnityEngine.UI;

public class DropMediator : BaseMediator
{
    /// <summary>
    /// Pool keys. GetFxName picks one per item, and the drop mediator keeps it so it can release
    /// the instance into the same pool.
    /// </summary>
    public const string EXP_FX = "exp";
    public const string EQUIP_FX_1 = "equip_1";
    public const string EQUIP_FX_2 = "equip_2";
    public const string EQUIP_FX_3 = "equip_3";
    public const string EQUIP_FX_4 = "equip_4";
    public const string COIN_FX = "coin";
    public const string DIAMOND_FX = "diamond";
    public const string PROPS_FX = "props";
    public Transform DropRoot;
    public GameObject ExpPrefab;
    public GameObject CoinPrefab;
    public GameObject DiamondPrefab;
    public GameObject EquipPrefab1;
    public GameObject EquipPrefab2;
    public GameObject EquipPrefab3;
    public GameObject EquipPrefab4;

    BattleData battleData;

    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;
        battleData.entityComponent.regist("add-item", OnAddItem);
        battleData.entityComponent.regist("add-can-pick-item", OnAddCanPickItem);
        DropItemPool.Init(EXP_FX, ExpPrefab, DropRoot, 50);
        DropItemPool.Init(COIN_FX, CoinPrefab, DropRoot, 20);
        DropItemPool.Init(DIAMOND_FX, DiamondPrefab, DropRoot, 20);
        // Prop drops reuse the exp prefab under their own key.
        DropItemPool.Init(PROPS_FX, ExpPrefab, DropRoot, 20);
        DropItemPool.Init(EQUIP_FX_1, EquipPrefab1, DropRoot, 10);
        DropItemPool.Init(EQUIP_FX_2, EquipPrefab2, DropRoot, 10);
        DropItemPool.Init(EQUIP_FX_3, EquipPrefab3, DropRoot, 10);
        DropItemPool.Init(EQUIP_FX_4, EquipPrefab4, DropRoot, 10);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        DropItemPool.Destroy();
        battleData.entityComponent.unregist("add-item", OnAddItem);
        battleData.entityComponent.unregist("add-can-pick-item", OnAddCanPickItem);
        return base.DoStop();
    }

    private void OnAddItem(object[] obj)
    {
        // obj[0] is the entity the drop flies to, and obj[2] is a boxed Vector3 start position.
        var moveComponent = (obj[0] as BattleEntity).GetComponent<MoveComponent>();
        ItemInfo itemInfo = obj[1] as ItemInfo;
        Vector3 pos = (Vector3)obj[2];

        DropItemMediator dropItemMediator = null;
        var fx = GetFxName(itemInfo);
        if (fx == null)
            return;
        dropItemMediator = DropItemPool.Get(fx);
        // The mediator is added to the system before SetData, and its clear later removes it
        // again.
        system.AddMediator(dropItemMediator);
        dropItemMediator.SetData(fx, moveComponent, itemInfo, pos);
    }

    private void OnAddCanPickItem(object[] obj)
    {
        var pickItemEntity = obj[0] as PickItemEntity;
        var itemInfo = pickItemEntity.itemInfo;

        DropItemMediator dropItemMediator = null;
        var fx = GetFxName(itemInfo);
        if (fx == null)
            return;
        dropItemMediator = DropItemPool.Get(fx);
        system.AddMediator(dropItemMediator);
        dropItemMediator.SetData(fx, pickItemEntity);
    }


    /// <summary>
    /// Coin, diamond and exp map to their own keys, and any unlisted type maps to props. Equipment
    /// maps by quality 1 to 4 to equip_1 through equip_4, so an Equip item of quality 3 gets
    /// equip_3. Equipment of any other quality yields null, and both handlers then show nothing.
    /// </summary>
    private static string GetFxName(ItemInfo itemInfo)
    {
        string result = null;
        switch (itemInfo.config.Type) {
            case ItemType.Coin:
                result = COIN_FX;
                break;
            case ItemType.Diamond:
                result = DIAMOND_FX;
                break;
            case ItemType.Exp:
                result = EXP_FX;
                break;
            case ItemType.Equip:
                switch (itemInfo.quality) {
                    case 1:
                        result = EQUIP_FX_1;
                        break;
                    case 2:
                        result = EQUIP_FX_2;
                        break;
                    case 3:
                        result = EQUIP_FX_3;
                        break;
                    case 4:
                        result = EQUIP_FX_4;
                        break;
                }
                break;
            default:
                result = PROPS_FX;
                break;
        }
        return result;
    }
}
