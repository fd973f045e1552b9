/*
 * Holds one battle role and drives it each frame. The constructor attaches its components and
 * builds its move and rotate actions; frameUpdate then ticks motion, rotation, movement, the
 * parallel action queue, the sequential skill order queue, skill and buff components, and finally
 * the behaviour tree. Skill orders are pooled one instance per type through GetOrder, and skills
 * that cannot be cast yet wait in a duplicate-free list that IsCanCast treats as blocked.
 * InterruptSkill, CleanAction and revive undo a skill's or the whole role's running state through
 * the components, committing each one they change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗角色(玩家, AI, Boss): 组件, 并行的 action 队列, 顺序的技能指令队列(前摇 -> 施法 -> 后摇),
/// 忙碌时缓存的待放技能; 每帧驱动动作, 转向, 移动, 指令, 技能冷却, buff 与行为树
/// </summary>
public class BattleEntity : BaseEntity, UpdateAble
{
    /// <summary>
    /// Property keys passed to changeProperty by the four Fx methods below; the arguments after
    /// each key differ per method.
    /// </summary>
    public const string PLAYER_FX = "player-fx";
    public const string PLAY_FOLLOW_FX = "play-follow-fx";
    public const string PLAY_SKILL_FOLLOW_FX = "play-skill-follow-fx";
    public const string LINK_TWO_POS_FX = "link-two-pos-fx";

    public RoleConfig roleConfig;
    public AIConfig aIConfig;
    /// <summary>
    /// UpdateBehaviorTree runs only when both workingData and behaviorTree are set; either one null
    /// skips the AI for that frame.
    /// </summary>
    public AIEntityWorkingData workingData;
    public BTAction behaviorTree;
    /// <summary>
    /// May stay null; frameUpdate then skips the motion step.
    /// </summary>
    public RoleMotionAction roleMotionAction;
    //局内拾取/掠夺的物品
    public List<ItemInfo> drops = new List<ItemInfo>();

    /// <summary>
    /// Kept so GetOrder can pass it to each order's constructor.
    /// </summary>
    private BattleData battleData;
    private RoleMoveAction roleMoveAction;
    private RoleRotateAction roleRotateAction;
    //并行执行的 action(受击, 位移, 旋转, 胜利...)
    private InterruptParallelQueue actionQueue = new InterruptParallelQueue();
    //顺序执行的技能指令
    private InterruptSequenceQueue orderQueue = new InterruptSequenceQueue();
    //每种指令一个实例, 反复使用
    private Dictionary<Type, SkillOrder> orders = new Dictionary<Type, SkillOrder>();
    //忙碌时要放的技能, 后摇结束后依次释放
    private List<SkillInfo> cacheOrders = new List<SkillInfo>();

    /// <summary>
    /// BulletComponent and WarnComponent are not added here, which is why InterruptSkill checks
    /// them for null.
    /// </summary>
    public BattleEntity(BattleData battleData)
    {
        this.battleData = battleData;
        AddComponent(new MoveComponent());
        AddComponent(new AttributeComponent());
        AddComponent(new CurrentAttributeComponent());
        AddComponent(new RoleStatusComponent());
        AddComponent(new SkillComponent());
        AddComponent(new BuffComponent());
        AddComponent(new HeroModelComponent());
        AddComponent(new MotionComponent());
        AddComponent(new SoundComponent());
        AddComponent(new PropComponent());
        AddComponent(new IndicateComponent());
        AddComponent(new CampElementComponent());
        AddComponent(new DamageStatisticSelementComponent());
        roleMoveAction = new RoleMoveAction(this, battleData);
        roleRotateAction = new RoleRotateAction(this);
    }

    public void AddAction(InterruptAction action)
    {
        actionQueue.addAction(action);
    }

    public void AddOrder(SkillOrder order)
    {
        orderQueue.addAction(order);
    }

    /// <summary>
    /// 取本角色的某种指令实例, 没有则用 (BattleData, BattleEntity) 构造
    /// </summary>
    public T GetOrder<T>() where T : SkillOrder
    {
        SkillOrder order;
        // Each order type is built once and then reused, so two GetOrder<X>() calls return the
        // same object and any state it holds carries over to the next use.
        if (!orders.TryGetValue(typeof(T), out order))
        {
            // T needs a constructor taking (BattleData, BattleEntity); without one,
            // Activator.CreateInstance throws at run time.
            order = (SkillOrder)Activator.CreateInstance(typeof(T), battleData, this);
            orders.Add(typeof(T), order);
        }
        return (T)order;
    }

    /// <summary>
    /// 正在执行的技能指令, 没有则为 null
    /// </summary>
    public SkillOrder GetCurrentOrder()
    {
        // The current entry may not be a SkillOrder, or may already be complete or interrupted;
        // each of these cases gives null.
        SkillOrder order = orderQueue.current as SkillOrder;
        if (order == null || order.isComplete || order.isInterrupt)
        {
            return null;
        }
        return order;
    }

    /// <summary>
    /// 缓存一个技能, 当前技能后摇结束后释放
    /// </summary>
    public void AddCacheOrder(SkillInfo skill)
    {
        // A skill already waiting is not added again, so it is released only once.
        if (!cacheOrders.Contains(skill))
        {
            cacheOrders.Add(skill);
        }
    }

    public SkillInfo GetCacheOrder()
    {
        // Oldest first, and it is only read here; the caller removes it with RemoveCacheOrder once
        // it has been cast.
        return cacheOrders.Count > 0 ? cacheOrders[0] : null;
    }

    public void RemoveCacheOrder(SkillInfo skill)
    {
        cacheOrders.Remove(skill);
    }

    /// <summary>
    /// 技能被打断: 取消缓存, 移除它加在自己身上的buff, 它放出的子弹和警告消失, 通知表现层(由调用者提交)
    /// </summary>
    public void InterruptSkill(SkillInfo skill)
    {
        if (skill == null)
        {
            return;
        }
        cacheOrders.Remove(skill);

        BuffComponent buffComponent = GetComponent<BuffComponent>();
        buffComponent.RemoveAllBuffBySkill(skill);
        buffComponent.commit();

        BulletComponent bulletComponent = GetComponent<BulletComponent>();
        if (bulletComponent != null)
        {
            // Copied because interrupt leads to BulletEntity.OnDie, which removes the bullet from
            // this same list while the loop is still running.
            BulletEntity[] bullets = bulletComponent.bullets.ToArray();
            for (int i = 0; i < bullets.Length; i++)
            {
                // The BulletComponent is shared with cast entities, so it can hold bullets from
                // other sources or skills; only this entity's bullets from this skill are stopped.
                if (bullets[i].source == this && bullets[i].skill == skill)
                {
                    bullets[i].interrupt();
                }
            }
        }
        WarnComponent warnComponent = GetComponent<WarnComponent>();
        if (warnComponent != null)
        {
            foreach (WarnEntity warn in warnComponent.GetCasts(this, skill))
            {
                warn.die();
            }
        }

        // The skill is told last, after its buffs, bullets and warnings are already gone.
        skill.SkillBeInterrupt();
    }

    /// <summary>
    /// 技能已解锁, 冷却完毕, 自己能行动, 且不在缓存中
    /// </summary>
    public bool IsCanCast(SkillInfo skill)
    {
        // For example, level 0 (still locked) or cd 0.3 gives false; level 1, cd 0 and not cached
        // then depends on being alive, not stunned and not frozen.
        if (skill == null || skill.level <= 0 || skill.cd > 0 || cacheOrders.Contains(skill))
        {
            return false;
        }
        RoleStatusComponent status = GetComponent<RoleStatusComponent>();
        return !status.isDead && !status.isStun() && !status.isIce();
    }

    public void PlayerPosFx(string fx, Vector3 forward, Vector3 pos, float time)
    {
        changeProperty(PLAYER_FX, fx, forward, pos, time);
    }

    public void PlayerFollowFx(string fx, float time)
    {
        changeProperty(PLAY_FOLLOW_FX, fx, GetComponent<MoveComponent>(), time);
    }

    public void PlayerSkillFollowFx(string fx, float time, SkillInfo skill)
    {
        changeProperty(PLAY_SKILL_FOLLOW_FX, fx, GetComponent<MoveComponent>(), time, skill, GetComponent<RoleStatusComponent>());
    }

    public void LinkTwoPosFx(string fx, Vector3 from, Vector3 to, float time)
    {
        changeProperty(LINK_TWO_POS_FX, fx, from, to, time);
    }

    /// <summary>
    /// 打断技能指令与可打断的 action, 清空技能缓存
    /// </summary>
    public override void CleanAction()
    {
        cacheOrders.Clear();
        orderQueue.clean();
        actionQueue.interrupt();
    }

    public void frameUpdate(float delta)
    {
        if (roleMotionAction != null)
        {
            roleMotionAction.frameUpdate(delta);
        }
        // The behaviour tree runs after the skill and buff updates, so its decisions see this
        // frame's cooldowns and buffs.
        roleRotateAction.frameUpdate(delta);
        roleMoveAction.frameUpdate(delta);
        actionQueue.frameUpdate(delta);
        orderQueue.frameUpdate(delta);
        GetComponent<SkillComponent>().frameUpdate(delta);
        GetComponent<BuffComponent>().frameUpdate(delta);
        UpdateBehaviorTree();
    }

    private void UpdateBehaviorTree()
    {
        if (behaviorTree == null || workingData == null)
        {
            return;
        }
        // A true Evaluate keeps the current branch running; a false one lets the tree change
        // branch.
        if (behaviorTree.Evaluate(workingData))
        {
            behaviorTree.Update(workingData);
        }
        else
        {
            behaviorTree.Transition(workingData);
        }
    }

    /// <summary>
    /// Only the skill and buff components take part in this slower tick.
    /// </summary>
    public void secondUpdate()
    {
        GetComponent<SkillComponent>().secondUpdate();
        GetComponent<BuffComponent>().secondUpdate();
    }

    /// <summary>
    /// 复活: 清空状态与buff, 满血; 已被移出战场的重新加入
    /// </summary>
    public void revive(BattleData battleData)
    {
        RoleStatusComponent status = GetComponent<RoleStatusComponent>();
        CurrentAttributeComponent current = GetComponent<CurrentAttributeComponent>();
        // Nothing happens unless the role is flagged dead or its hp says it is not alive; a living
        // role is left untouched.
        if (!status.isDead && current.IsAlive)
        {
            return;
        }
        // Running orders, actions and cached skills are dropped before buffs and status are reset.
        CleanAction();
        BuffComponent buffComponent = GetComponent<BuffComponent>();
        buffComponent.RemoveAllBuff();
        buffComponent.commit();

        status.cleanAll();
        status.isDead = false;
        status.commit();

        // Hp is refilled to maxHpValue.
        current.hp = GetComponent<AttributeComponent>().maxHpValue;
        current.commit();

        MotionComponent motionComponent = GetComponent<MotionComponent>();
        motionComponent.motion = MotionState.Stand;
        motionComponent.commit();

        if (workingData != null)
        {
            // The AI forgets its target and attack state, so it starts choosing afresh.
            workingData.target = null;
            workingData.isAttacking = false;
            workingData.attackingTime = 0;
        }

        // The role is added back only if it is missing from players, which prevents a duplicate
        // entry; this uses the battleData argument, not the field.
        if (!battleData.entityComponent.players.Contains(this))
        {
            battleData.entityComponent.AddPlayer(this);
            battleData.entityComponent.commit();
        }
    }
}
