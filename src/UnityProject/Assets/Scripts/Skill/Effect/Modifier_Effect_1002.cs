/*
 * Binds the buffs listed on an effect to a target, like the 1000 modifier, but through its own
 * GetBuffByEffect that filters and builds each BuffInfo. A bullet source is replaced by its owner
 * before binding. The override skips dead targets, debuffs on an invincible target and buffs
 * already held from the same skill. It returns the newly added buffs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 修改器特效
/// </summary>
public class Modifier_Effect_1002:BaseEffect
{
    /// <summary>
    /// 自己释放技能
    /// </summary>
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        //通过外界传入的bufferInfo来引用buff
        GetBuffByEffect(source, target, skill, effect);
    }

    /// <summary>
    /// buff作用的执行
    /// </summary>
    /// <param name="source"></param>
    /// <param name="target"></param>
    /// <param name="skill"></param>
    /// <param name="effect"></param>
    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        if (source is BulletEntity)
        {
            BaseEntity realsource = ((BulletEntity)source).source;
            //通过外界传入的bufferInfo来引用buff
            GetBuffByEffect(realsource, target, skill, effect);
        }
        else
        {
            //通过外界传入的bufferInfo来引用buff
            GetBuffByEffect(source, target, skill, effect); 
        }
    }
        /// <summary>
    /// 获取effect附加的buff信息
    /// </summary>
    protected override List<BuffInfo> GetBuffByEffect(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        List<BuffInfo> buffList = new List<BuffInfo>();
        BuffComponent buffcom = target.GetComponent<BuffComponent>();
        RoleStatusComponent targetstatus = target.GetComponent<RoleStatusComponent>();
        // A target without a BuffComponent, or one already dead, gets nothing and null is
        // returned. This differs from the empty list returned when every buff is skipped.
        if (buffcom == null||(targetstatus!=null&& targetstatus.isDead))
            return null;
        for (int i = 0; i < effect.Buff.Count;i++)
        {
            BuffConfig bufcof = skill.GetBuffConfigById(effect.Buff[i]);
            // Defbuff entries are dropped while the invincible counter is above zero; this is the
            // same counter that Modifier_Effect_101 raises.
            if (bufcof.Type == BuffType.Defbuff&& targetstatus != null && targetstatus.invincible>0)continue;//无敌状态进入buff受击返回
			// A buff id already held from the same skill is skipped, so repeated hits do not add a
			// second copy.
			if (buffcom.HasBuffBySkill(skill, effect.Buff[i])) continue;//如果已经有该buff就跳过
            BuffInfo buffInfo = new BuffInfo();
            buffInfo.source = source;
            buffInfo.target = target;
            buffInfo.skill = skill;
            buffInfo.skill.skillConfig = skill.skillConfig;
            buffInfo.skill.effects = skill.effects;
            buffInfo.skill.buffConfigs = skill.buffConfigs;
            buffInfo.skill.projectileConfigs = skill.projectileConfigs;
            buffInfo.config = bufcof;
            // Each effect id in the buff config is resolved through the skill, so the BuffInfo
            // carries full EffectConfig entries.
            for (int j = 0; j < buffInfo.config.Effect.Count;j++) {
                buffInfo.effectConfig.Add(skill.GetEffectConfigById(buffInfo.config.Effect[j]));
            }
            // A configured Time of 0 means the buff does not expire by time; it is stored as
            // float.MaxValue.
            buffInfo.time = buffInfo.config.Time == 0 ? float.MaxValue : buffInfo.config.Time;
            buffInfo.interval = buffInfo.config.Interval;
            buffInfo.commit();
            // Buffs are added one at a time inside the loop, so a later id in the same list sees
            // earlier ones in HasBuffBySkill.
            buffcom.AddBuff(buffInfo);
            buffcom.commit();
            buffList.Add(buffInfo);
        }
        return buffList;
    }
}
