/*
 * Base class for skill and buff effects. Its four virtual hooks do nothing here and are overridden
 * per effect, while the shared helpers filter targets, scale values by level and create or refresh
 * buffs. Subclasses call ValidTarget first to check the target against the effect's flag mask, and
 * GetFinalValue to scale a configured number. GetBuffByEffect places buffs onto the target's
 * BuffComponent, gating each debuff through IsAddBuff and IsHaveStunEffect. New buffs go through
 * BuffComponent.AddBuff, so buffs that act on add fire during that call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseEffect
{
    /// <summary>
    /// Default no-op. Action_Effect_601 overrides this and ExecuteBuff with the same
    /// validate-then-apply path.
    /// </summary>
    public virtual void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect) {
        
    }

    public virtual void RemoveSkill(BaseEntity source, SkillInfo skill, EffectConfig effect)
    {

    }

    public virtual void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {

    }

    public virtual void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {

    }

    /// <summary>
    /// Treats effect.Target as a bit mask and returns true on the first flag that matches, so SELF
    /// combined with ENEMY accepts either the caster or a hostile BattleEntity. A null target is
    /// always rejected.
    /// </summary>
    public bool ValidTarget(BaseEntity source, BaseEntity target, EffectConfig effect)
    {
        if(target == null)
        {
            return false;
        }
        if((effect.Target & TargetType.SELF) > 0)
        {
            if(source == target)
            {
                return true;
            }
        }

        if((effect.Target & TargetType.BULLET) > 0)
        {
            if(target is BulletEntity)
            {
                return true;
            }
        }

        if ((effect.Target & TargetType.Chest) > 0)
        {
            if (target is BoxEntity)
            {
                return true;
            }
        }

        // ENEMY needs both a BattleEntity target and a hostile relation from
        // CampComponent.IsHostile. Bullets and boxes only pass through their own flags.
        if ((effect.Target & TargetType.ENEMY) > 0)
        {
            if (target is BattleEntity)
            {
                if(CampComponent.IsHostile(source, target))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Scales the configured value by level, then merges in baseValue according to ValueType.
    /// Example: BaseValue 10, LvUpValue 2 and level 3 give 14. BASE_VALUE with baseValue 5 then
    /// gives 19, BASE_PERCENT gives 70, and the other types return 14 unchanged.
    /// </summary>
    public float GetFinalValue(float baseValue, EffectConfig effect, int level)
    {
        float finalValue = effect.BaseValue + effect.LvUpValue * (level - 1);
        switch (effect.ValueType)
        {
            case EffectValueType.BASE_VALUE:
                finalValue += baseValue;
                break;
            case EffectValueType.BASE_PERCENT:
                finalValue *= baseValue;
                break;
            case EffectValueType.EFFECT_VALUE:
                break;
            case EffectValueType.EFFECT_PERCENT:
                break;
            default:
                break;
        }
        return finalValue;
    }

    /// <summary>
    /// Returns null when the target has no BuffComponent or is dead; otherwise returns a list,
    /// possibly empty, of the buffs that were added or refreshed. Buff ids are resolved through the
    /// skill, so each id must exist in that skill's buff configs.
    /// </summary>
    protected virtual List<BuffInfo> GetBuffByEffect(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        List<BuffInfo> result = new List<BuffInfo>();
        BuffComponent buffComponent = target.GetComponent<BuffComponent>();
        RoleStatusComponent roleStatusComponent = target.GetComponent<RoleStatusComponent>();
        if (buffComponent == null || (roleStatusComponent!=null&&roleStatusComponent.isDead))
        {
            return null;
        }
        
        for (int i = 0; i < effect.Buff.Count; i++)
        {
            BuffConfig buffConfig = skill.GetBuffConfigById(effect.Buff[i]);
            if (IsAddBuff(skill, buffConfig, roleStatusComponent))
            {
                // Existing buffs are matched by config id alone, whichever skill placed them, so
                // reapplying a buff refreshes its owner, skill and timers instead of stacking it.
                BuffInfo buffInfo = buffComponent.getBuffById(effect.Buff[i]);
                if (buffInfo==null)
                {
                    buffInfo = new BuffInfo();
                    buffInfo.source = source;
                    buffInfo.target = target;
                    buffInfo.skill = skill;
                    buffInfo.config = buffConfig;
                    for (int j = 0; j < buffInfo.config.Effect.Count; j++)
                    {
                        buffInfo.effectConfig.Add(skill.GetEffectConfigById(buffInfo.config.Effect[j]));
                    }
                    // Duration grows for each level past the first. Example: Time 5, LvTime 1 and
                    // level 3 give 7.
                    buffInfo.time = buffInfo.config.Time + buffInfo.config.LvTime * (skill.level - 1);
                    buffInfo.interval = buffInfo.config.Interval;
                    buffInfo.commit();
                    // AddBuff runs ADD-occasion effects before listing the buff, so the buff is
                    // fully filled in and committed first.
                    buffComponent.AddBuff(buffInfo);
                    buffComponent.commit();
                }else
                {
                    buffInfo.source = source;
                    buffInfo.target = target;
                    buffInfo.skill = skill;
                    // A refresh resets time to the full duration rather than adding to what
                    // remains. The effectConfig list is left as it was built.
                    buffInfo.time = buffInfo.config.Time + buffInfo.config.LvTime * (skill.level - 1);
                    buffInfo.interval = buffInfo.config.Interval;
                    buffInfo.commit();
                }
                result.Add(buffInfo);
            }
        }
        return result;
    }

    /// <summary>
    /// Only debuffs are filtered, and other buff types are always allowed. A target without a
    /// RoleStatusComponent accepts every debuff.
    /// </summary>
    private bool IsAddBuff(SkillInfo skill, BuffConfig buffConfig, RoleStatusComponent roleStatusComponent)
    {
        if (buffConfig.Type == BuffType.Defbuff)
        {
            if(roleStatusComponent!=null)
            {
                if (roleStatusComponent.invincible > 0 || !roleStatusComponent.isCanAddDeBuff())
                    return false;
            }
            // Stun immunity blocks only debuffs that contain at least one Stun effect; other
            // debuffs still land.
            if (roleStatusComponent != null && roleStatusComponent.immuneStun > 0)
            {
                if (IsHaveStunEffect(skill, buffConfig))
                {
                    return false;
                }
            }
        }
        return true;
    }

    private static bool IsHaveStunEffect(SkillInfo skill, BuffConfig buffConfig)
    {
        for (int i = 0; i < buffConfig.Effect.Count; i++)
        {
            if (skill.GetEffectConfigById(buffConfig.Effect[i]).Type == EffectType.Stun)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the target has no status component or invincible is exactly zero. Any other
    /// invincible value blocks the attack.
    /// </summary>
    protected static bool isCanAttack(BaseEntity target)
    {
        RoleStatusComponent roleStatusComponent = target.GetComponent<RoleStatusComponent>();
        if (roleStatusComponent == null || roleStatusComponent.invincible == 0)
        {
            return true;
        }
        return false;
    }
}
