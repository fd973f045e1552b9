/*
 * Serializable item definition with display strings, ItemType, equipment and weapon kinds,
 * quality, a price in a CurrencyType, a CanUse flag and integer lists; ProduceGold and Gold are
 * strings, while Diamond and RewardDiamond are ints.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ItemConfig
{
    public int ID;

    public string Name;

    public string Icon;

    public string Res;

    public string Desc;

    public string DropDesc;

    public ItemType Type;

    public EquipType EquipType;

    public WeaponType WeaponType;

    public int Quality;

    public CurrencyType CurrencyType;

    public int Price;
    
    public bool CanUse;

    public List<int> Original;

    public List<int> Randoms;

    public List<int> OriginalLevels;

    public List<int> Param;

    public int RewardDiamond;

    public string ProduceGold;

    public int Diamond;

    public string Gold;
}
