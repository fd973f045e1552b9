/*
 * Central dispatcher that maps each EffectType to one shared BaseEffect handler and runs the
 * effects that skill and buff configs list. A static constructor fills the table once. Each public
 * entry point resolves effect ids or configs to their type, looks up the handler and calls
 * ExecuteSkill, ExecuteBuff, RemoveSkill or RemoveBuff on it in list order. Pre-cast and skill
 * runs of non-passive skills, ExecuteBuff and ExecuteBulletBuffs then ask the source's
 * DamageComponent to show damage; the removal methods and ExecuteBuffAddEffect do not.
 */
using System.Collections.Generic;

public class SkillExecutor
{
    /// <summary>
    /// One handler instance per type serves every entity, skill and buff that uses that type.
    /// </summary>
    static Dictionary<EffectType, BaseEffect> effects;
    static SkillExecutor()
    {
        effects = new Dictionary<EffectType, BaseEffect>();
        // Enum.GetValues walks every declared EffectType. Values without a case below get no
        // entry, and Add throws ArgumentException if any value came up twice.
        foreach (EffectType item in System.Enum.GetValues(typeof(EffectType)))
        {
            switch (item)
            {
                //  造成伤害根据属性
                case EffectType.Attribute_Damage:
                    effects.Add(item, new Damage_Effect_501());
                    break;
                //记忆伤害
                case EffectType.Effect_Damage:
                    effects.Add(item, new Damage_Effect_502());
                    break;
                //回复Hp
                case EffectType.Hp_Recover:
                    effects.Add(item, new Damage_Effect_503());
                    break;
                //当前回复Hp比例
                case EffectType.Hp_Recover_Rate:
                    effects.Add(item, new Damage_Effect_504());
                    break;
                //直接发射子弹
                case EffectType.Direct_Bullet:
                    effects.Add(item, new Emitter_Effect_301());
                    break;
                //自身位置发射子弹
                case EffectType.Pos_Self_Bullet:
                    effects.Add(item, new Emitter_Effect_302());
                    break;
                //自身方向发射子弹
                case EffectType.Direction_Bullet:
                    effects.Add(item, new Emitter_Effect_303());
                    break;
                //固定位置子弹
                case EffectType.Pos_Fall_Bullet:
                    effects.Add(item, new Emitter_Effect_304());
                    break;
                //为子弹添加属性
                case EffectType.Extended_Bullet:
                    effects.Add(item, new Emitter_Effect_305());
                    break;
                //随机范围内固定随机数量
                case EffectType.Random_Pos_Fall_Bullet:
                    effects.Add(item, new Emitter_Effect_306());
                    break;
                //发射追踪子弹
                case EffectType.Pos_Trace_Bullet:
                    effects.Add(item, new Emitter_Effect_307());
                    break;
                //发射警告子弹
                case EffectType.Pos_Fall_Warn:
                    effects.Add(item, new Warn_Effect_404());
                    break;
                //添加Buff
                case EffectType.Add_Buff:
                    effects.Add(item, new Modifier_Effect_1000());
                    break;
                //查找目标添加Buff
                case EffectType.Search_To_Add_Buff:
                    effects.Add(item, new Modifier_Effect_1001());
                    break;
                //指定Buff升级
                case EffectType.Add_Level_Buff:
                    effects.Add(item, new Modifier_Effect_1002());
                    break;
                //英雄强制移动
                case EffectType.Hero_Compel_Move:
                    effects.Add(item, new Move_Effect_201());
                    break;

                case EffectType.Attack_Add:
                    effects.Add(item, new Modifier_Effect_1());
                    break;
                case EffectType.Attack_Rate:
                    effects.Add(item, new Modifier_Effect_2());
                    break;
                case EffectType.Attack_Speed:
                    effects.Add(item, new Modifier_Effect_3());
                    break;
                case EffectType.Attack_Speed_Rate:
                    effects.Add(item, new Modifier_Effect_4());
                    break;
                case EffectType.Move_Speed:
                    effects.Add(item, new Modifier_Effect_5());
                    break;
                case EffectType.Move_Speed_Rate:
                    effects.Add(item, new Modifier_Effect_6());
                    break;
                case EffectType.Max_Hp_Add:
                    effects.Add(item, new Modifier_Effect_7());
                    break;
                case EffectType.Max_Hp_Add_Rate:
                    effects.Add(item, new Modifier_Effect_8());
                    break;
                case EffectType.Dodge_Add:
                    effects.Add(item, new Modifier_Effect_9());
                    break;
                case EffectType.Critical_Add:
                    effects.Add(item, new Modifier_Effect_10());
                    break;
                case EffectType.Cure_Add:
                    effects.Add(item, new Modifier_Effect_11());
                    break;
                case EffectType.Life_Steal_Add:
                    effects.Add(item, new Modifier_Effect_12());
                    break;
                case EffectType.Guard_Add:
                    effects.Add(item, new Modifier_Effect_13());
                    break;
                case EffectType.Skill_Damage_Add:
                    effects.Add(item, new Modifier_Effect_14());
                    break;
                case EffectType.Skill_Cd_Del:
                    effects.Add(item, new Modifier_Effect_15());
                    break;
                case EffectType.Skill_Damage_Reduce:
                    effects.Add(item, new Modifier_Effect_16());
                    break;
                //增加转速到最大速度
                case EffectType.Rotate_Speed:
                    effects.Add(item, new Modifier_Effect_17());
                    break;
                //叠加转速
                case EffectType.Rotate_Speed_Add:
                    effects.Add(item, new Modifier_Effect_18());
                    break;
                //删减转速
                case EffectType.Rotate_Speed_Del:
                    effects.Add(item, new Modifier_Effect_19());
                    break;

                //改变技能cd时间
                case EffectType.Change_Skill_Current_Cd:
                    effects.Add(item, new Modifier_Effect_31());
                    break;

                //无敌
                case EffectType.Invincible:
                    effects.Add(item, new Modifier_Effect_101());
                    break;

                //眩晕
                case EffectType.Stun:
                    effects.Add(item, new Modifier_Effect_102());
                    break;
                //免疫打断
                case EffectType.ImmuneIntterrupt:
                    effects.Add(item, new Modifier_Effect_103());
                    break;
                //打断
                case EffectType.Intterrupt:
                    effects.Add(item, new Modifier_Effect_104());
                    break;
                //免疫受击表现
                case EffectType.ImmuneHitMotion:
                    effects.Add(item, new Modifier_Effect_105());
                    break;
                //免疫眩晕
                case EffectType.ImmuneStun:
                    effects.Add(item, new Modifier_Effect_106());
                    break;
                //免疫Debuff
                case EffectType.ImmuneDeBuff:
                    effects.Add(item, new Modifier_Effect_107());
                    break;

                case EffectType.Play_Hited:
                    effects.Add(item, new Action_Effect_601());
                    break;

            }
        }
    }
    /// <summary>
    /// Uses the dictionary indexer, so an EffectType with no registered handler throws
    /// KeyNotFoundException instead of returning null.
    /// </summary>
    public static BaseEffect GetExecutorByType(EffectType effect)
    {
        return effects[effect];
    }
    /// <summary>
    /// Runs each effect id in PreCastEffects in order. Even an empty list still shows damage for a
    /// non-passive skill.
    /// </summary>
    public static void ExecuteSkillPreCast(BaseEntity source, BaseEntity target, SkillInfo skill)
    {
        foreach (int effectId in skill.skillConfig.PreCastEffects)
        {
            // The numeric id from the config list is resolved to the full effect config, whose
            // Type picks the handler.
            EffectConfig config = skill.GetEffectConfigById(effectId);
            GetExecutorByType(config.Type).ExecuteSkill(source, target, skill, config);
        }
        if (skill.skillConfig.CastType != CastType.PASSIVE)
        {
            ShowDamage(source);
        }
    }
    /// <summary>
    /// index selects one effect group from skillConfig.Effects, so with the default 0 only the
    /// first group runs. An index past the last group throws from the indexer.
    /// </summary>
    public static void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, int index = 0)
    {
        foreach (int effectId in skill.skillConfig.Effects[index])
        {
            EffectConfig config = skill.GetEffectConfigById(effectId);
            GetExecutorByType(config.Type).ExecuteSkill(source, target, skill, config);
        }
        if (skill.skillConfig.CastType != CastType.PASSIVE)
        {
            ShowDamage(source);
        }
    }
    /// <summary>
    /// Calls RemoveSkill for every effect in every group, not just one indexed group, and shows no
    /// damage.
    /// </summary>
    public static void ExecuteRemoveSkill(BaseEntity source, SkillInfo skill)
    {
        for (int i = 0; i < skill.skillConfig.Effects.Count; i++)
        {
            for (int j = 0; j < skill.skillConfig.Effects[i].Count; j++)
            {
                int effectId = skill.skillConfig.Effects[i][j];
                EffectConfig config = skill.GetEffectConfigById(effectId);
                GetExecutorByType(config.Type).RemoveSkill(source, skill, config);
            }
        }
    }

    /// <summary>
    /// Same dispatch as ExecuteBuff, minus the closing ShowDamage call.
    /// </summary>
    public static void ExecuteBuffAddEffect(BaseEntity source, BaseEntity target, BuffInfo buffInfo)
    {
        buffInfo.effectConfig.ForEach((effect) =>{
            GetExecutorByType(effect.Type).ExecuteBuff(source, target, buffInfo.skill, effect); 
        });
    }
    /// <summary>
    /// Applies each of the buff's effects, passing the buff's stored skill, then shows the source's
    /// damage even when the buff has no effects.
    /// </summary>
    public static void ExecuteBuff(BaseEntity source, BaseEntity target, BuffInfo buffInfo)
    {
        buffInfo.effectConfig.ForEach((effect)=>{
            GetExecutorByType(effect.Type).ExecuteBuff(source, target, buffInfo.skill, effect);
        });
        ShowDamage(source);
    }

    /// <summary>
    /// Removal passes buffInfo.source rather than a caller-supplied source, so handlers receive the
    /// source stored on the buff.
    /// </summary>
    public static void ExecuteRemoveBuff(BaseEntity target,BuffInfo buffInfo){
        buffInfo.effectConfig.ForEach((effect)=>{
            GetExecutorByType(effect.Type).RemoveBuff(buffInfo.source, target , buffInfo.skill , effect);
        });
    }

    /// <summary>
    /// Fires only the buffs whose config Occasion equals the given moment, against the given
    /// target; e.g. with three buffs of which one matches, only that buff's effects run. Damage is
    /// shown even if none match.
    /// </summary>
    public static void ExecuteBulletBuffs(BaseEntity source, BaseEntity target, ExecuteTime Occasion)
    {
        BuffComponent buffs = source.GetComponent<BuffComponent>();
        // The loop re-reads Count on each pass, so buffs appended to the list by a handler during
        // the scan are visited too.
        for (int i = 0; i < buffs.buffs.Count; i++)
        {
            BuffInfo buff = buffs.buffs[i];
            if (buff.config.Occasion == Occasion)
            {
                buff.effectConfig.ForEach((effect) =>{
                    GetExecutorByType(effect.Type).ExecuteBuff(source, target, buff.skill, effect);
                });
            }
        }
        ShowDamage(source);
    }
    /// <summary>
    /// Every caller passes the skill or buff source, so damage is displayed through the source's
    /// DamageComponent, not the target's.
    /// </summary>
    static void ShowDamage(BaseEntity source)
    {
        source.GetComponent<DamageComponent>().ShowDamage();
    }
}
