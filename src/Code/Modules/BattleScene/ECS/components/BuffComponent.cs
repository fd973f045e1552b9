/*
 * Owns the buffs on one entity and drives them each frame: timed buffs fire their effects every
 * interval, and any buff whose time runs out is removed. A buff fires at one of three occasions:
 * on add (and again on removal, to undo it), on each interval, or once when it disappears. Targets
 * for a firing buff are gathered into the shared buffTargets list, either the buff's own target or
 * every entity in a front sector around it. All effect calls go through SkillExecutor and pass
 * buff.target as the source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BuffComponent : IData,IComp,UpdateAble
{
    public List<BuffInfo> buffs = new List<BuffInfo>();
    List<BuffInfo> toRemoveBuffs = new List<BuffInfo>();
    public const string ADD_BUFF = "add-buff";

    internal void RemoveAllBuffBySkill(SkillInfo skill)
    {
        // Walks backwards because RemoveBuff removes entries from buffs while the loop runs.
        for (int i = buffs.Count-1; i >=0; i--)
        {
            if(buffs[i].skill == skill)
            {
                RemoveBuff(buffs[i]);
            }
        }
    }

    public const string REMOVE_BUFF = "remove-buff";
    public void AddBuff(BuffInfo buff)
    {
        // ADD-occasion effects apply before the buff enters the list and are reverted in
        // RemoveBuff.
        if(buff.config.Occasion == ExecuteTime.ADD)
        {
            SkillExecutor.ExecuteBuffAddEffect(buff.target, buff.target, buff);
        }
        buffs.Add(buff);
        changeProperty(ADD_BUFF, buff);
    }
    public void RemoveBuff(BuffInfo buff)
    {
        if (buff.config.Occasion == ExecuteTime.ADD)
        {
            SkillExecutor.ExecuteRemoveBuff(buff.target, buff);
        }
        // DISAPPEARS effects fire on any removal path, whether expiry or forced, before the buff
        // leaves the list.
        ExecuteDisappearsBuff(buff);
        buffs.Remove(buff);
        changeProperty(REMOVE_BUFF, buff);

    }

    public BuffInfo getBuffById(int buffId)
    {
        // Matches on config id only, ignoring the skill; the first match wins.
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].config.ID == buffId) {
                return buffs[i];
            }
        }
        return null;
    }

    public bool HasBuffBySkill(SkillInfo skill,int buffId)
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].skill == skill&&buffs[i].config.ID == buffId)
            {
                return true;
            }
        }
        return false;
    }

    public BuffInfo GetBuffBySkillAndType(SkillInfo skill, BuffEffectType buffEffectType)
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].skill == skill && buffs[i].config.EffectType == buffEffectType)
            {
                return buffs[i];
            }
        }
        return null;

    }
    public void frameUpdate(float delta)
    {
        toRemoveBuffs.Clear();
        for (int i = 0; i < buffs.Count; i++)
        {
            BuffInfo buff = buffs[i];
            buffTargets.Clear();
            if (buff.config.Occasion == ExecuteTime.TIME)
            {
                // Any overshoot carries into the next interval, but a buff fires at most once per
                // frame. Example: interval 0.5, Interval 1 and delta 1.2 give -0.7, one firing,
                // then 0.3.
                buff.interval -= delta;
                if (buff.interval <= 0)
                {
                    ExecuteBuff(buff);
                    buff.interval += buff.config.Interval;
                }
            }
            buff.time -= delta;
            if (buff.time <= 0)
            {
                // Expired buffs are collected here and removed after the loop, because RemoveBuff
                // changes buffs while the loop is still indexing it.
                toRemoveBuffs.Add(buff);
            }
        }
        for (int i = 0; i < toRemoveBuffs.Count; i++)
        {
            RemoveBuff(toRemoveBuffs[i]);
            commit();
        }
    }

    private FrontSectorInfo frontSectorInfo = new FrontSectorInfo();
    private List<BaseEntity> buffTargets = new List<BaseEntity>();

    internal void RemoveAllBuff()
    {
        for (int i = buffs.Count - 1; i >= 0; i--)
        {
            RemoveBuff(buffs[i]);
            commit();
        }
    }

    public void secondUpdate()
    {
    }

    private void ExecuteDisappearsBuff(BuffInfo buff)
    {
        if (buff.config.Occasion == ExecuteTime.DISAPPEARS)
        {
            ExecuteBuff(buff);
        }
    }

    private void ExecuteBuff(BuffInfo buff)
    {
        buffTargets.Clear();
        FindEntitys(buff);

        // Each hit target must have a DamageComponent, since ShowDamage is called on it right
        // after the effect.
        buffTargets.ForEach((target) => {
            SkillExecutor.ExecuteBuff(buff.target, target, buff);
            target.GetComponent<DamageComponent>().ShowDamage();
        });
    }

    public void FindEntitys(BuffInfo buff)
    {
        if(buff.config.FindRangeType == FindRangeType.FrontSector)
        {
            FindFrontSectorEntity(buff);
        }else
            buffTargets.Add(buff.target);
    }

    private void FindFrontSectorEntity(BuffInfo buffInfo)
    {
        BattleEntityComponent battleEntity = buffInfo.target.GetComponent<BattleEntityComponent>();
        MoveComponent moveComponent = buffInfo.target.GetComponent<MoveComponent>();
        // The sector angle grows with skill level while the range does not. Example: Angle 60,
        // LvUpRange 10 and level 3 give 80.
        frontSectorInfo.SetData(moveComponent.pos, buffInfo.config.Range, moveComponent.forward,buffInfo.config.Angle + buffInfo.config.LvUpRange*(buffInfo.skill.level-1));
        // Queries the target grid through the buff target's BattleEntityComponent, using the
        // sector's IsInRange as the filter.
        buffTargets.AddRange(battleEntity.GetRangeEntity(frontSectorInfo.IsInRange, (int)WorldGridType.Target));
    }
}
