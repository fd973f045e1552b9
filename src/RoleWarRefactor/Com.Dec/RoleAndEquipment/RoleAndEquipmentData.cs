/*
 * Shared state for the role and equipment screens: a starting index and a toggle-based selection
 * list. Changes are announced through the changeProperty keys declared here.
 */
using System.Collections.Generic;
using UnityEngine; 

public class RoleAndEquipData : IData
{
    public static string SELECT_LISTCHANGE = "selectListChange";
    public static string CHANGE_EQUIP = "CHANGE_EQUIP";


    public int initIndex;

    public List<ItemInfo> selectedList = new List<ItemInfo>();

    public RoleAndEquipData(int index)
    {
        initIndex = index;
    }

    /// <summary>
    /// Fires CHANGE_EQUIP and then commits.
    /// </summary>
    public void changeEquip()
    {
        changeProperty(CHANGE_EQUIP);
        commit();
    }

    /// <summary>
    /// Selection toggles, so selecting an item twice leaves it unselected. Each call fires
    /// SELECT_LISTCHANGE.
    /// </summary>
    public void Select(ItemInfo equipInfo)
    {
        if (selectedList.IndexOf(equipInfo) < 0)
        {
            selectedList.Add(equipInfo);
        }
        else
        {
            selectedList.Remove(equipInfo);
        }

        changeProperty(SELECT_LISTCHANGE);
    }

    public void clear()
    {
        // Empties the list from the end and fires no SELECT_LISTCHANGE, so listeners are not told.
        for (int i= selectedList.Count - 1; i >= 0; i--)
        {
            selectedList.Remove(selectedList[i]);
        }
    }
}
