/*
 * A ground item holding an ItemInfo at a given position. BePick marks it as picked and raises
 * BE_PICK with the picker only the first time; later calls do nothing. BePicked reports that flag.
 */
using UnityEngine;

/// <summary>
/// 掉在地上可拾取的物品, 只能被拾取一次
/// </summary>
public class PickItemEntity : BaseEntity
{
    public const string BE_PICK = "be-pick";

    public ItemInfo itemInfo;

    private bool isPicked;

    public PickItemEntity(ItemInfo itemInfo, Vector3 pos)
    {
        this.itemInfo = itemInfo;
        MoveComponent moveComponent = new MoveComponent();
        moveComponent.pos = pos;
        AddComponent(moveComponent);
    }

    public void BePick(BattleEntity entity)
    {
        if (isPicked)
        {
            return;
        }
        // Set before the event is raised, so a BePick call made from an event handler is ignored.
        isPicked = true;
        changeProperty(BE_PICK, entity);
    }

    public bool BePicked()
    {
        return isPicked;
    }
}
