/// <summary>
/// 地图上的宝箱: 被打破后掉落物品, Boss 模式中会复活
/// </summary>
public class BoxEntity : BaseEntity
{
    /// <summary>
    /// Raised by revive after hp has been reset.
    /// </summary>
    public const string REVIVE = "revive";

    public ItemConfig config;

    public BoxEntity()
    {
        AddComponent(new MoveComponent());
        AddComponent(new AttributeComponent());
        AddComponent(new CurrentAttributeComponent());
        AddComponent(new SkillComponent());
        AddComponent(new BuffComponent());
        AddComponent(new MotionComponent());
        AddComponent(new SoundComponent());
        AddComponent(new CampElementComponent());
    }

    /// <summary>
    /// 满血复活
    /// </summary>
    public void revive()
    {
        // No dead check is made here: hp is set to maxHpValue and REVIVE is raised even if the box
        // is already full.
        CurrentAttributeComponent current = GetComponent<CurrentAttributeComponent>();
        current.hp = GetComponent<AttributeComponent>().maxHpValue;
        current.commit();
        changeProperty(REVIVE);
    }

    public void frameUpdate(float delta)
    {
        // Only buffs are ticked; the SkillComponent added in the constructor gets no frame update
        // from here.
        BuffComponent buffComponent = GetComponent<BuffComponent>();
        buffComponent.frameUpdate(delta);
        //受击动作播过一次后复位, 下次受击能再次触发
        MotionComponent motionComponent = GetComponent<MotionComponent>();
        // Hited lasts until the next frameUpdate at most, after which the hit motion can be set
        // and committed again.
        if (motionComponent.motion == MotionState.Hited)
        {
            motionComponent.motion = MotionState.None;
            motionComponent.commit();
        }
    }
}
