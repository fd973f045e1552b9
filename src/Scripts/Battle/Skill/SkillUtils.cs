/*
 * Builds SkillInfo objects and drives their use. InitSkill creates a skill, and InitSkillEffects
 * walks config ids to fill its lookup tables. The Init*Skills methods clear an owner's
 * SkillComponent and refill it through AddSkills. At cast time, SetSkillTarget fills tragetEntity
 * and targetPoint, and UseSkill then checks IsCanCast and the target before queuing an order on
 * the entity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能的创建(英雄, 物品, 宝箱, 战斗角色身上的技能)与释放(选目标, 下技能指令)
/// </summary>
public static class SkillUtils
{
    /// <summary>
    /// 创建一个技能, 并填好它用到的效果, buff 和子弹配置
    /// </summary>
    public static SkillInfo InitSkill(GameApp app, int id, int level, SkillConfig config)
    {
        SkillInfo skill = new SkillInfo(id, level);
        skill.skillConfig = config;
        InitSkillEffects(app, skill);
        return skill;
    }

    /// <summary>
    /// 从配置表收集技能的效果(前摇效果和每次命中的效果), 效果挂的 buff, buff 的效果, 以及效果发射的子弹
    /// </summary>
    public static void InitSkillEffects(GameApp app, SkillInfo skill)
    {
        ConfigData configData = app.configData;
        skill.effects.Clear();
        skill.buffConfigs.Clear();
        skill.projectileConfigs.Clear();

        // The work list is seeded with the pre-cast effects and every hit group. Ids are popped
        // from the end, so only reachability matters, not order.
        List<int> pending = new List<int>(skill.skillConfig.PreCastEffects);
        for (int i = 0; i < skill.skillConfig.Effects.Count; i++)
        {
            pending.AddRange(skill.skillConfig.Effects[i]);
        }
        while (pending.Count > 0)
        {
            int effectId = pending[pending.Count - 1];
            pending.RemoveAt(pending.Count - 1);
            // Already-collected ids are skipped, which also stops loops where a buff's effect
            // leads back to an earlier effect.
            if (skill.effects.ContainsKey(effectId))
            {
                continue;
            }
            EffectConfig effect = configData.effectConfigs[effectId];
            skill.effects.Add(effectId, effect);
            for (int i = 0; i < effect.Buff.Count; i++)
            {
                int buffId = effect.Buff[i];
                // Each buff is expanded once, and its effects join the work list. So effect A
                // leading to buff B leading to effect C puts C into effects as well.
                if (!skill.buffConfigs.ContainsKey(buffId))
                {
                    BuffConfig buff = configData.buffConfigs[buffId];
                    skill.buffConfigs.Add(buffId, buff);
                    pending.AddRange(buff.Effect);
                }
            }
            // A projectile id of 0 means the effect fires no projectile.
            if (effect.ProjectoleId != 0 && !skill.projectileConfigs.ContainsKey(effect.ProjectoleId))
            {
                skill.projectileConfigs.Add(effect.ProjectoleId, configData.projectileConfigs[effect.ProjectoleId]);
            }
        }
    }

    /// <summary>
    /// 英雄(大厅里)的技能: 英雄配置的技能和等级
    /// </summary>
    public static void InitRoleSkills(GameApp app, RoleInfo role)
    {
        SkillComponent skillComponent = role.GetComponent<SkillComponent>();
        skillComponent.skills.Clear();
        // The level offset is 0, so these skills use exactly the configured levels.
        AddSkills(app, skillComponent, role.config.Skills, role.config.SkillLevels, 0);
    }

    /// <summary>
    /// 战斗角色的初始技能: 英雄配置的技能和等级
    /// </summary>
    public static void InitEntitySkills(GameApp app, BattleEntity entity)
    {
        SkillComponent skillComponent = entity.GetComponent<SkillComponent>();
        skillComponent.skills.Clear();
        AddSkills(app, skillComponent, entity.roleConfig.Skills, entity.roleConfig.SkillLevels, 0);
    }

    /// <summary>
    /// 物品的技能: 配置的固定技能(等级为配置等级, 物品每高一级技能加一级),
    /// 再加上品质带来的随机技能(品质每高于1一个, 从 Randoms 里不重复地摇, 摇到的存进物品)
    /// </summary>
    public static void InitItemSkills(GameApp app, ItemInfo item)
    {
        SkillComponent skillComponent = item.GetComponent<SkillComponent>();
        skillComponent.skills.Clear();
        // Item level 1 adds nothing; level 3 adds 2 to every skill level, including the random
        // skills.
        int levelAdd = Math.Max(0, item.level - 1);
        AddSkills(app, skillComponent, item.config.Original, item.config.OriginalLevels, levelAdd);

        // Random skills are rolled once and stored on the item, so later rebuilds reuse the same
        // picks.
        if (item.randomSkills == null)
        {
            item.randomSkills = new List<int>();
            List<int> pool = new List<int>(item.config.Randoms);
            // Quality 1 gives no random skills and quality 3 gives two, capped by the pool size. A
            // quality of 0 makes count negative, so the loop does not run.
            int count = Math.Min(pool.Count, item.quality - 1);
            for (int i = 0; i < count; i++)
            {
                // Removing each pick keeps the draws distinct. If Randoms repeats an id, however,
                // Remove drops only one copy, so that id can be drawn again.
                int skillId = Utils.GetRandomInList(pool);
                pool.Remove(skillId);
                item.randomSkills.Add(skillId);
            }
        }
        // Passing null levels gives each random skill base level 1 plus the item bonus.
        AddSkills(app, skillComponent, item.randomSkills, null, levelAdd);
    }

    /// <summary>
    /// 地图宝箱的技能: 宝箱物品配置的固定技能
    /// </summary>
    public static void InitBoxSkills(GameApp app, BoxEntity box)
    {
        SkillComponent skillComponent = box.GetComponent<SkillComponent>();
        skillComponent.skills.Clear();
        AddSkills(app, skillComponent, box.config.Original, box.config.OriginalLevels, 0);
    }

    //levels 缺的按1级
    private static void AddSkills(GameApp app, SkillComponent skillComponent, List<int> ids, List<int> levels, int levelAdd)
    {
        for (int i = 0; i < ids.Count; i++)
        {
            // Missing level entries fall back to 1: ids [7, 8] with levels [3] give levels 3 and
            // 1, before levelAdd is applied.
            int level = levels != null && i < levels.Count ? levels[i] : 1;
            SkillConfig config = app.configData.skillConfigs[ids[i]];
            skillComponent.AddSkill(InitSkill(app, ids[i], level + levelAdd, config));
        }
    }

    /// <summary>
    /// 按技能的指示类型选目标: 自己; 敌人(AI 优先自己的追击目标, 否则范围内最近的敌人或宝箱);
    /// 随机敌人; 点(目标位置, 没有目标则正前方最远处); 方向(朝目标, 取最远距离)
    /// </summary>
    public static void SetSkillTarget(SkillInfo skill, MoveComponent moveComponent, BattleData battleData, BattleEntity entity)
    {
        SkillConfig config = skill.skillConfig;
        float range = config.IndicateRange;
        skill.tragetEntity = null;
        // The default point lies range units ahead along forward. Every non-Self type keeps it
        // when no target is found.
        skill.targetPoint = moveComponent.pos + moveComponent.forward * range;
        // Self targets the caster at its own position and skips all searching.
        if (config.Indicate == IndicateType.Self)
        {
            skill.tragetEntity = entity;
            skill.targetPoint = moveComponent.pos;
            return;
        }

        BattleEntityComponent entityComponent = battleData.entityComponent;
        BaseEntity target = null;
        if (config.Indicate == IndicateType.RandomEnemy)
        {
            // Candidates come from the Target grid layer within range plus their own radius, and
            // are then filtered down to hostiles.
            List<BaseEntity> enemies = entityComponent.GetRangeEntity(other => moveComponent.IsInRange(other, range + other.r),
                (int)WorldGridType.Target);
            enemies.RemoveAll(other => !CampComponent.IsHostile(entity, other));
            if (enemies.Count > 0)
            {
                target = Utils.GetRandomInList(enemies);
            }
        }
        else
        {
            // An entity with no workingData has no chase target and goes straight to the
            // closest-entity search.
            BaseEntity chaseTarget = entity.workingData == null ? null : entity.workingData.target;
            // The chase target wins only if it is alive, hostile and within range plus its radius;
            // otherwise the closest matching entity is used.
            if (chaseTarget != null && !BattleEntityComponent.IsDead(chaseTarget) && CampComponent.IsHostile(entity, chaseTarget)
                && IsInRange(moveComponent, chaseTarget, range))
            {
                target = chaseTarget;
            }
            else
            {
                target = entityComponent.GetClosestEntity(entity, other => IsInRange(moveComponent, other, range));
            }
        }
        // With no target, tragetEntity stays null and the forward default point is kept, and
        // UseSkill then rejects Enemy-type skills.
        if (target == null)
        {
            return;
        }

        skill.tragetEntity = target;
        Vector3 targetPos = target.GetComponent<MoveComponent>().pos;
        if (config.Indicate == IndicateType.Direction)
        {
            // The direction is flattened so the point stays at the caster's height. With range 6,
            // a target 3 units away still puts the point 6 units toward it, and a target at the
            // same ground position leaves the point on the caster.
            Vector3 direction = targetPos - moveComponent.pos;
            direction.y = 0;
            skill.targetPoint = moveComponent.pos + direction.normalized * range;
        }
        else
        {
            skill.targetPoint = targetPos;
        }
    }

    /// <summary>
    /// 释放技能: 空闲时下前摇指令(普攻用普攻前摇, 瞬发技能直接生效), 正在放别的技能时先缓存, 后摇结束后释放.
    /// 被动技能, 冷却中, 无法行动, 或需要敌人却没有目标时返回 false
    /// </summary>
    public static bool UseSkill(SkillInfo skill, BattleEntity entity)
    {
        SkillConfig config = skill.skillConfig;
        // This is checked first, so a passive or blocked skill never gets cached.
        if (config.CastType == CastType.PASSIVE || !entity.IsCanCast(skill))
        {
            return false;
        }
        if (config.Indicate == IndicateType.Enemy && skill.tragetEntity == null)
        {
            return false;
        }
        // When the entity is busy, the skill is cached and reported as used; no cooldown is set on
        // this path.
        if (entity.GetCurrentOrder() != null)
        {
            entity.AddCacheOrder(skill);
            return true;
        }

        if (config.SkillType == SkillType.moment)
        {
            AttributeComponent attributeComponent = entity.GetComponent<AttributeComponent>();
            // Instant skills start their cooldown immediately, shortened by cdReduceRate: a base
            // of 10 with a rate of 0.25 gives 10 / 1.25 = 8.
            skill.setCD(skill.getDefualCD() / (1f + attributeComponent.cdReduceRate.value));
            skill.commit();
            InstantOrder instantOrder = entity.GetOrder<InstantOrder>();
            instantOrder.clear();
            instantOrder.skill = skill;
            entity.AddOrder(instantOrder);
            return true;
        }
        //普攻的前摇按攻速缩短(NormalPreCastOrder)
        PreCastOrder preCastOrder = config.SkillType == SkillType.normal ? entity.GetOrder<NormalPreCastOrder>() : entity.GetOrder<PreCastOrder>();
        preCastOrder.clear();
        preCastOrder.skill = skill;
        // The duration comes straight from PreCastTime, and unlike the instant path, no cooldown
        // is set here.
        preCastOrder.duration = config.PreCastTime;
        entity.AddOrder(preCastOrder);
        return true;
    }

    //中心距离不超过 range 加对方半径
    private static bool IsInRange(MoveComponent moveComponent, BaseEntity other, float range)
    {
        MoveComponent otherMove = other.GetComponent<MoveComponent>();
        // Reach is measured from centre to centre plus the other's radius: range 3 against a
        // target of radius 0.5 accepts centres up to 3.5 apart.
        return moveComponent.IsInRange(otherMove, range + otherMove.r);
    }
}
