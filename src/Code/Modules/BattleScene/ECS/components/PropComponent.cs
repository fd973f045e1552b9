/*
 * Keeps the items an entity holds for near death, merging counts by item ID, and spends them
 * through useNearDeathItem. Using an item can reset current hp for one item ID and queues each of
 * the item's skills as an instant order on the target. It then consumes one unit of the item.
 */
using LocalModels.Bean;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PropComponent : IData, IComp
{
    public List<ItemInfo> nearDeathItem = new List<ItemInfo>();

    //加一个道具
    public void AddNearDeathItem(ItemInfo item) {
        // When the item is new, the passed object itself is stored, so later edits to it affect
        // the list. Otherwise only its count is merged into the existing entry.
        ItemInfo info = getNearDeathById(item.ID);
        if(info == null)
        {
            nearDeathItem.Add(item);
        }else
        {
            info.count += item.count;
        }
    }

    internal void RemoveNearDeathItem(int itemId,int count)
    {
        // Subtracts count from each match, starting from the end. An entry is dropped, and the
        // loop stops, once its count reaches zero or below. Example: count 3 minus 1 leaves 2 and
        // keeps the entry.
        for (int i = nearDeathItem.Count-1; i>=0; i--)
        {
            if(nearDeathItem[i].ID == itemId)
            {
                nearDeathItem[i].count -= count;
                if(nearDeathItem[i].count <= 0)
                {
                    nearDeathItem.RemoveAt(i);
                    return;
                }
            }

        }
    }

    //获取进场道具
    public ItemInfo getNearDeathById(int itemId) {
        for (int i = nearDeathItem.Count-1; i >= 0; i--)
        {
            if(nearDeathItem[i].ID == itemId)
            {
                return nearDeathItem[i];
            }
        }
        return null;
    }

    public void useNearDeathItem(BattleEntity target)
    {
        // Runs backwards so that RemoveNearDeathItem's RemoveAt leaves the indexes still to visit
        // unchanged. Every item must carry a SkillComponent.
        for (int i = nearDeathItem.Count-1; i >= 0; i--)
        {
            if (nearDeathItem[i].ID == 11) {
                target.GetComponent<CurrentAttributeComponent>().hp = Utils.CountRoundRandom(1, 6);
                target.GetComponent<CurrentAttributeComponent>().commit();
            }
            SkillComponent skill = nearDeathItem[i].GetComponent<SkillComponent>();
            for (int j = 0; j < skill.skills.Count; j++) {
                AddOrder(target, skill.skills[j]);
            }

            RemoveNearDeathItem(nearDeathItem[i].ID, 1);
        }
    }

    private void AddOrder(BattleEntity target,SkillInfo skill)
    {
        //将对应的技能插入action队列
        InstantOrder instantOrder = target.GetOrder<InstantOrder>();
        // The order object comes from the target and is reset before the skill is assigned.
        instantOrder.clear();
        instantOrder.skill = skill;
        target.AddAction(instantOrder);
    }
}
