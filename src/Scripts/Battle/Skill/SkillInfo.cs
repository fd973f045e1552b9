/*
 * Holds per-instance skill state: the config and level, lookup tables of effect, buff and
 * projectile configs keyed by id, targeting results, and a cooldown counter. frameUpdate counts cd
 * down while isUpdateCd is true, and the CD helpers clamp at zero. Level scales both the default
 * cooldown and the effect values shown in descriptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能实例: 配置与等级, 冷却, 效果/buff/子弹配置(由 SkillUtils.InitSkillEffects 填入), 本次释放的目标
/// </summary>
[Serializable]
public class SkillInfo : IData, UpdateAble
{
    public const string SKILL_INTERRUPT = "skill-interrupt";

    public int id;
    public int level;
    public SkillConfig skillConfig;

    //配置id -> 配置
    public Dictionary<int, EffectConfig> effects = new Dictionary<int, EffectConfig>();
    public Dictionary<int, BuffConfig> buffConfigs = new Dictionary<int, BuffConfig>();
    public Dictionary<int, ProjectileConfig> projectileConfigs = new Dictionary<int, ProjectileConfig>();

    //本次释放的目标
    public List<BaseEntity> skillTarget = new List<BaseEntity>();
    public Vector3 targetPoint;
    public BaseEntity tragetEntity;

    //剩余冷却(秒), 为0可以释放
    public float cd;
    //施法过程中冷却暂停, 施法结束或被打断后继续走
    public bool isUpdateCd = true;

    public SkillInfo(int id, int level)
    {
        this.id = id;
        this.level = level;
    }

    public EffectConfig GetEffectConfigById(int effectId)
    {
        EffectConfig effect;
        // On a miss, TryGetValue leaves the type's default, so an unknown id returns that instead
        // of throwing.
        effects.TryGetValue(effectId, out effect);
        return effect;
    }

    public BuffConfig GetBuffConfigById(int buffId)
    {
        BuffConfig buff;
        buffConfigs.TryGetValue(buffId, out buff);
        return buff;
    }

    /// <summary>
    /// 当前等级的冷却时间
    /// </summary>
    public float getDefualCD()
    {
        // Each level past 1 subtracts LvUpCDReduce: CD 10 with a reduce of 0.5 at level 5 gives 8,
        // and the result never goes below 0.
        return Math.Max(0f, skillConfig.CD - skillConfig.LvUpCDReduce * (level - 1));
    }

    public void setCD(float value)
    {
        cd = Math.Max(0f, value);
    }

    public void CDAdd(float value)
    {
        setCD(cd + value);
    }

    public void clearCD()
    {
        setCD(0);
    }

    public void SkillBeInterrupt()
    {
        changeProperty(SKILL_INTERRUPT, this);
    }

    /// <summary>
    /// 各效果的描述, 描述里的 {0} 换成当前等级的数值
    /// </summary>
    public string GetEffectDesc()
    {
        List<string> lines = new List<string>();
        List<int> done = new List<int>();
        for (int i = 0; i < skillConfig.Effects.Count; i++)
        {
            for (int j = 0; j < skillConfig.Effects[i].Count; j++)
            {
                int effectId = skillConfig.Effects[i][j];
                EffectConfig effect = GetEffectConfigById(effectId);
                // An effect listed in several groups is described only once. Effects that are not
                // loaded, or that have no Des text, are skipped.
                if (effect == null || done.Contains(effectId) || string.IsNullOrEmpty(effect.Des))
                {
                    continue;
                }
                done.Add(effectId);
                // Uses the same level rule as the cooldown: base 10 plus 2 per level gives 14 at
                // level 3, which prints as "14" with the "0.##" format.
                float value = effect.BaseValue + effect.LvUpValue * (level - 1);
                lines.Add(effect.Des.Replace("{0}", value.ToString("0.##")));
            }
        }
        return string.Join("\n", lines);
    }

    public void frameUpdate(float delta)
    {
        // The per-frame countdown clamps at 0; for example, cd 0.01 with delta 0.016 ends at 0
        // rather than going negative.
        if (isUpdateCd && cd > 0)
        {
            cd -= delta;
            if (cd < 0)
            {
                cd = 0;
            }
        }
    }

    public void secondUpdate()
    {
    }
}
