/*
 * A skill-spawned entity whose ProjectileConfig comes from the source skill. It gets its own move,
 * attribute, buff and scale components and the source's camp value, and it shares the source's
 * battle-wide components by reference. Actions are cached one per type and run in a parallel queue
 * together with buffs in frameUpdate. die runs once, interrupting actions, removing buffs and then
 * calling OnDie for subclass cleanup.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 技能放出的实体(子弹, 警告): 由来源技能的子弹配置生成, 带自己的移动action与buff, 到时或被打断后消失
/// </summary>
public class CastEntity : BaseEntity
{
    public ProjectileConfig config;
    //剩余存在时间
    public float time;
    public BaseEntity source;
    public SkillInfo skill;
    public string url;
    public IIndicateInfo indicateInfo;

    private InterruptParallelQueue actionQueue = new InterruptParallelQueue();
    /// <summary>
    /// One cached action per type, filled by GetAction.
    /// </summary>
    private Dictionary<Type, InterruptAction> actions = new Dictionary<Type, InterruptAction>();
    /// <summary>
    /// Guards die, so a second call does nothing.
    /// </summary>
    private bool isDie;

    public CastEntity(BaseEntity source, SkillInfo skill, EffectConfig effect)
    {
        this.source = source;
        this.skill = skill;
        // The source skill's projectileConfigs must hold effect.ProjectoleId.
        config = skill.projectileConfigs[effect.ProjectoleId];
        url = config.Res;
        nick = source.nick;

        AddComponent(new MoveComponent());
        AddComponent(new AttributeComponent());
        AddComponent(new BuffComponent());
        AddComponent(new ScaleCompent());
        // When the source has no CampElementComponent, the camp keeps its default value.
        CampElementComponent camp = new CampElementComponent();
        CampElementComponent sourceCamp = source.GetComponent<CampElementComponent>();
        if (sourceCamp != null)
        {
            camp.Camp = sourceCamp.Camp;
        }
        AddComponent(camp);

        //与来源共用的战场组件
        AddSourceComponent<DamageComponent>();
        AddSourceComponent<BattleEntityComponent>();
        AddSourceComponent<BulletComponent>();
        AddSourceComponent<WarnComponent>();
        AddSourceComponent<CampComponent>();
    }

    private void AddSourceComponent<T>() where T : IComp
    {
        T component = source.GetComponent<T>();
        if (component != null)
        {
            AddComponent(component);
        }
    }

    public void AddAction(InterruptAction action)
    {
        actionQueue.addAction(action);
    }

    /// <summary>
    /// 取本实体缓存的 action, 没有则用 (CastEntity) 构造一个
    /// </summary>
    public T GetAction<T>() where T : InterruptAction
    {
        InterruptAction action;
        if (!actions.TryGetValue(typeof(T), out action))
        {
            // T needs a constructor taking a single CastEntity argument.
            action = (InterruptAction)Activator.CreateInstance(typeof(T), this);
            actions.Add(typeof(T), action);
        }
        return (T)action;
    }

    public virtual void frameUpdate(float delta)
    {
        actionQueue.frameUpdate(delta);
        GetComponent<BuffComponent>().frameUpdate(delta);
    }

    /// <summary>
    /// 消失: 打断其余action, 移除身上的buff(触发消失时的buff), 从场上移除
    /// </summary>
    public void die()
    {
        if (isDie)
        {
            return;
        }
        isDie = true;
        // Actions are interrupted before buffs are removed and before OnDie runs.
        actionQueue.interrupt();
        BuffComponent buffComponent = GetComponent<BuffComponent>();
        buffComponent.RemoveAllBuff();
        buffComponent.commit();
        OnDie();
    }

    protected virtual void OnDie()
    {
    }
}
