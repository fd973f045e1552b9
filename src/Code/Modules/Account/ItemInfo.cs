/*
 * Describes one owned item: the config id, count, level, quality and rolled skills are saved,
 * while config and fight are not serialized. Each new instance gets a unique from a GUID and its
 * own SkillComponent and AttributeComponent. fight is recomputed from the attribute component on
 * every read. Static helpers map quality 1 to 5 to a name and a rich-text color, and tie weapon
 * types to careers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 玩家拥有的一件物品(武器, 装备, 宝箱, 碎片, 门票...); 装备的技能和属性挂在组件上, 读档后由 SkillUtils / AttributeUtils 重建
/// </summary>
public class ItemInfo : BaseEntity
{
    public const string STATE_CHANGE = "state-change";

    //配置id
    public int ID;
    public int count;
    public int level;
    public int quality;
    //品质带来的随机技能(配置 Randoms 里摇出, 摇一次后存档)
    public List<int> randomSkills;

    [JsonIgnore]
    public ItemConfig config;

    private bool _state;
    //是否穿在身上(武器不置为 true: 同职业的英雄共用一把)
    public bool state
    {
        get
        {
            return _state;
        }
        set
        {
            if (_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    public ItemInfo()
    {
        // The "N" format gives 32 hex digits with no hyphens; EquipInfo saves this string to find
        // the item again.
        unique = System.Guid.NewGuid().ToString("N");
        AddComponent(new SkillComponent());
        AddComponent(new AttributeComponent());
    }

    //战斗力
    [JsonIgnore]
    public int fight
    {
        get
        {
            return AttributeUtils.GetFight(GetComponent<AttributeComponent>());
        }
    }

    public string GetQualityName()
    {
        switch (quality)
        {
            case 1:
                return "普通";
            case 2:
                return "高级";
            case 3:
                return "稀有";
            case 4:
                return "传奇";
            case 5:
                return "史诗";
            // Qualities outside 1 to 5 get an empty name.
            default:
                return "";
        }
    }

    public string GetQualityItemName()
    {
        return GetItemNameByQuality(config.Name, quality);
    }

    /// <summary>
    /// 名字按品质上色
    /// </summary>
    public static string GetItemNameByQuality(string name, int quality)
    {
        switch (quality)
        {
            case 1:
                return "<color=white>" + name + "</color>";
            case 2:
                return "<color=#3aa4ff>" + name + "</color>";
            case 3:
                return "<color=#d491ff>" + name + "</color>";
            case 4:
                return "<color=orange>" + name + "</color>";
            case 5:
                return "<color=red>" + name + "</color>";
            default:
                // Other qualities return the name unchanged, with no color tag.
                return name;
        }
    }

    /// <summary>
    /// 武器只给对应职业用, 其它物品谁都能用
    /// </summary>
    public static bool IsCareerWeapon(ItemInfo itemInfo, CareerType careerType)
    {
        if (itemInfo.config.Type != ItemType.Equip || itemInfo.config.EquipType != EquipType.Weapon)
        {
            return true;
        }
        return GetCareerByWeaponType(itemInfo.config.WeaponType) == careerType;
    }

    public static CareerType GetCareerByWeaponType(WeaponType weaponType)
    {
        switch (weaponType)
        {
            // Sword, Axe and Dagger all map to Warrior, so a warrior can use any of the three.
            case WeaponType.Sword:
            case WeaponType.Axe:
            case WeaponType.Dagger:
                return CareerType.Warrior;
            case WeaponType.Arch:
                return CareerType.Archer;
            case WeaponType.Wand:
                return CareerType.Wizard;
            default:
                // Boss and any other value map to CareerType.None, so such a weapon only matches a
                // career of None.
                return CareerType.None;
        }
    }
}
