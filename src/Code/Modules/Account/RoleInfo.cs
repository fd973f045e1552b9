/*
 * Holds one hero the player owns: its id, fragment count, equipment slots and an unlock status
 * whose setter raises STATUS_CHANGE only when the value actually changes. The constructor attaches
 * a SkillComponent and an AttributeComponent, which AttributeUtils reads and writes. The fight
 * getter and AddEquip delegate to AttributeUtils, so the attributes are recomputed whenever gear
 * changes. config is excluded from JSON, so it must be assigned after loading before GetUnlockDesc
 * is called.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 玩家的一个英雄: 解锁状态, 碎片, 5个装备位; 技能和属性挂在组件上, 读档后由 SkillUtils / AttributeUtils 重建
/// </summary>
public class RoleInfo : BaseEntity
{
    public const string STATUS_CHANGE = "status-change";

    public int roleId;
    public int fragment;
    public List<EquipInfo> equipInfos = new List<EquipInfo>();

    [JsonIgnore]
    public RoleConfig config;

    private int _status;
    //0 未解锁, 1 已解锁还要看视频, 2 已拥有, 3 出战中
    public int status
    {
        get
        {
            return _status;
        }
        set
        {
            // Assigning the current value again is a no-op, so listeners see STATUS_CHANGE only on
            // a real transition such as 1 -> 2.
            if (_status != value)
            {
                _status = value;
                changeProperty(STATUS_CHANGE);
            }
        }
    }

    /// <summary>
    /// Both components are added here because AttributeUtils.RefreshSingleAttribute and
    /// RefreshAllAttribute fetch them without null checks.
    /// </summary>
    public RoleInfo()
    {
        AddComponent(new SkillComponent());
        AddComponent(new AttributeComponent());
    }

    //战斗力(含身上的装备, 见 AttributeUtils.RefreshAllAttribute)
    [JsonIgnore]
    public int fight
    {
        get
        {
            // Recomputed on every read from the current attribute values. It reflects equipment
            // only after RefreshAllAttribute has run.
            return AttributeUtils.GetFight(GetComponent<AttributeComponent>());
        }
    }

    public string GetUnlockDesc()
    {
        // Only the first unlock condition is inspected. An empty list, or a condition type not
        // listed below, yields an empty string.
        if (config.UnlockCondition.Count == 0)
        {
            return "";
        }
        switch (config.UnlockCondition[0])
        {
            case 1:
                return "等级达到" + config.ConditionValue + "级领取等级奖励解锁";
            case 3:
                return "签到第" + config.ConditionValue + "天解锁";
            case (int)RoleStatusType.Tiral:
                return "集齐" + config.ConditionValue + "个碎片解锁";
            default:
                return "";
        }
    }

    /// <summary>
    /// 该类型的装备位
    /// </summary>
    public EquipInfo GetMaxFightByType(EquipType type)
    {
        // Returns the first slot whose pos equals the enum value, or null when no slot has that
        // pos.
        return equipInfos.Find(e => e.pos == (int)type);
    }

    /// <summary>
    /// 穿上装备, 返回换下来的物品(没有则为 null)
    /// </summary>
    public ItemInfo AddEquip(EquipType type, ItemInfo itemInfo)
    {
        EquipInfo equipInfo = GetMaxFightByType(type);
        ItemInfo old = equipInfo.itemInfo;
        equipInfo.unique = itemInfo.unique;
        equipInfo.itemInfo = itemInfo;
        // Attributes are recomputed before the slot is committed, so listeners to the commit
        // already see the new totals.
        AttributeUtils.RefreshAllAttribute(this);
        equipInfo.commit();
        // Re-equipping the item already in the slot returns null rather than handing back the same
        // item as "removed".
        return old == itemInfo ? null : old;
    }
}
