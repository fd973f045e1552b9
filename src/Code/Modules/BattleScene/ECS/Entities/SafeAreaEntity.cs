/*
 * Runs a shrinking safe circle centred on the world origin. frameUpdate, called with the elapsed
 * seconds, lowers radius at SpeedRate per second down to minRadius. Each time the hit timer runs
 * out, it casts the skill on every target registered through addToHit that is alive and outside
 * the circle. Radius changes are sent through changeProperty and commit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 安全区: 以原点为圆心的圆, 半径按技能配置缩到 minRadius(SpeedRate 米/秒, Range 为最小半径);
/// 每隔技能 CD 秒(没有则 1 秒)对圈外的角色释放一次安全区技能
/// </summary>
public class SafeAreaEntity : BaseEntity
{
    public const string RADIUS_CHANGE = "radius-change";

    //最小半径, 缩圈到此为止
    public float minRadius;

    private float _radius;
    //当前半径
    public float radius
    {
        get
        {
            return _radius;
        }
        set
        {
            // Only a real change notifies listeners, so setting the same value twice sends one
            // radius-change.
            if (_radius != value)
            {
                _radius = value;
                changeProperty(RADIUS_CHANGE, _radius);
            }
        }
    }

    private SkillInfo skill;
    private List<BattleEntity> hitTargets = new List<BattleEntity>();
    private float hitTimer;

    public SafeAreaEntity(BattleEntityComponent entityComponent, SkillInfo skill)
    {
        this.skill = skill;
        nick = skill.skillConfig.Name;
        minRadius = skill.skillConfig.Range;
        // Starting at the full interval delays the first hit by one interval; with CD 2, the first
        // damage comes after 2 seconds.
        hitTimer = HitInterval;
        AddComponent(entityComponent);
        AddComponent(new SkillComponent());
        AddComponent(new CampElementComponent());
        //伤害公式读取来源的属性
        AddComponent(new AttributeComponent());
    }

    private float HitInterval
    {
        get
        {
            return skill.skillConfig.CD > 0 ? skill.skillConfig.CD : 1f;
        }
    }

    /// <summary>
    /// 这些角色在圈外时会受到安全区伤害
    /// </summary>
    public void addToHit(List<BattleEntity> players)
    {
        for (int i = 0; i < players.Count; i++)
        {
            if (!hitTargets.Contains(players[i]))
            {
                hitTargets.Add(players[i]);
            }
        }
    }

    public bool IsInSafeArea(Vector3 pos)
    {
        // Height is ignored: only the ground-plane distance from the origin counts, and a point
        // exactly on the edge is inside.
        pos.y = 0;
        return pos.sqrMagnitude <= radius * radius;
    }

    public void frameUpdate(float delta)
    {
        float speed = skill.skillConfig.SpeedRate;
        if (speed > 0 && radius > minRadius)
        {
            radius = Mathf.Max(minRadius, radius - speed * delta);
            commit();
        }

        hitTimer -= delta;
        if (hitTimer <= 0)
        {
            // Adding instead of resetting keeps the leftover time, so ticks do not drift: interval
            // 1 and timer -0.2 give 0.8. A long frame still fires only one hit.
            hitTimer += HitInterval;
            HitOutside();
        }
    }

    private void HitOutside()
    {
        BattleEntity[] targets = hitTargets.ToArray();
        for (int i = 0; i < targets.Length; i++)
        {
            BattleEntity target = targets[i];
            if (BattleEntityComponent.IsDead(target) || IsInSafeArea(target.GetComponent<MoveComponent>().pos))
            {
                continue;
            }
            SkillExecutor.ExecuteSkill(this, target, skill);
        }
        DamageComponent damageComponent = GetComponent<DamageComponent>();
        if (damageComponent != null)
        {
            damageComponent.ShowDamage();
        }
    }
}
