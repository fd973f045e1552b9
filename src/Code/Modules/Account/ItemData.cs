/*
 * Holds the player's items as a list with lookups by config id, type and career. AddItem and
 * RemoveItem change the list without raising events, so callers raise ITEM_CHANGE or WEAPON_CHANGE
 * themselves through ItemChange and WeapenChanged.
 */
using System.Collections.Generic;

/// <summary>
/// 背包: 玩家拥有的全部物品
/// </summary>
public class ItemData : IData
{
    public const string ITEM_CHANGE = "item-change";
    public const string WEAPON_CHANGE = "weapon-change";

    public List<ItemInfo> items = new List<ItemInfo>();

    public void AddItem(ItemInfo itemInfo)
    {
        items.Add(itemInfo);
    }

    public void RemoveItem(ItemInfo itemInfo)
    {
        items.Remove(itemInfo);
    }

    public void ItemChange()
    {
        changeProperty(ITEM_CHANGE);
    }

    public void WeapenChanged()
    {
        changeProperty(WEAPON_CHANGE);
    }

    public ItemInfo GetItemByConfigId(int configId)
    {
        // Each lookup returns the first match in list order, or null, and needs every item's
        // config to be set.
        return items.Find(item => item.config.ID == configId);
    }

    public ItemInfo GetWeaponById(int configId)
    {
        return items.Find(item => item.config.ID == configId && item.config.Type == ItemType.Equip && item.config.EquipType == EquipType.Weapon);
    }

    public ItemInfo GetItemByType(ItemType type)
    {
        return items.Find(item => item.config.Type == type);
    }

    /// <summary>
    /// 某个部位该职业能穿的全部装备(含已穿着的)
    /// </summary>
    public List<ItemInfo> GetEquipByTypeAndCareer(EquipType equipType, CareerType careerType)
    {
        // Non-weapon items always pass the career check, so for other slots only the type has to
        // match.
        return items.FindAll(item => item.config.Type == ItemType.Equip && item.config.EquipType == equipType && ItemInfo.IsCareerWeapon(item, careerType));
    }
}
