/*
 * Keeps the player's weapon skins grouped by weapon type and answers lookups over those lists: by
 * skin id, by the skin in use, and whether any locked skin has enough fragments to unlock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WeaponSkinData:IData
{
    internal WeaponSkinInfo GetSkinById(GameApp app, int skinId)
    {
        // Resolves the skin's weapon type from app.configData so that only that type's list is
        // scanned. The type key must be present in weaponSkins, or the dictionary indexer throws.
        var skinConfig = app.configData.skinConfigs[skinId];
        return GetSkinById(weaponSkins[skinConfig.Type], skinConfig.ID);
    }

    public static WeaponSkinInfo GetSkinById(List<WeaponSkinInfo> list, int id)
    {
        int length = list.Count;
        for (int i = 0; i < length; i++)
        {
            if (list[i].ID == id)
                return list[i];
        }
        return null;
    }

    public Dictionary<WeaponType, List<WeaponSkinInfo>> weaponSkins = new Dictionary<WeaponType, List<WeaponSkinInfo>>();

    public WeaponSkinInfo GetUsedSkinByType(WeaponType type)
    {
        // Returns the first skin of this type whose state is 2, or null if there is none.
        for (int i = 0; i < weaponSkins[type].Count; i++)
        {
            if (weaponSkins[type][i].config.Type == type && weaponSkins[type][i].state == 2)
            {
                return weaponSkins[type][i];
            }
        }
        return null;
    }

    //有可解锁的皮肤(未解锁且碎片已够)
    public bool HasNewSkin(WeaponType type, ItemData itemData)
    {
        // Example: Fragment 30, a part item count of 30 and state 0 give true. A missing part item
        // gives false.
        return weaponSkins[type].Exists(skin =>
        {
            ItemInfo part = itemData.GetItemByConfigId(skin.config.PartId);
            return skin.state == 0 && part != null && part.count >= skin.config.Fragment;
        });
    }
}
