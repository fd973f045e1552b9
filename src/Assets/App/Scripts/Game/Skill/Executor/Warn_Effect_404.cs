/// <summary>
/// 固定位置 警告子弹 燃矛
/// </summary>
public class Warn_Effect_404 : BaseEffect
{
    /// <summary>
    /// The skill and buff entry points both route to the same placement logic, so this effect
    /// behaves the same whichever way it is triggered.
    /// </summary>
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        ExecuteToTarget(source, target, skill, effect);
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        ExecuteToTarget(source, target, skill, effect);
    }
    private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        WarnComponent warnComponent = source.GetComponent<WarnComponent>();
        IndicateComponent indicateComponent = source.GetComponent<IndicateComponent>();
        MoveComponent sourseMove = source.GetComponent<MoveComponent>();

        HeroModelComponent heroModelComponent = source.GetComponent<HeroModelComponent>();

        // The warning entity is built from the source, skill and effect. Its indicator is a
        // forward sector at the skill's target point, sized by the skill's range and angle and
        // aimed along the source's facing.
        WarnEntity castEntity = new WarnEntity(source, skill, effect);
        FrontSectorInfo indicateInfo = new FrontSectorInfo();
        indicateInfo.SetData(skill.targetPoint, skill.skillConfig.Range, sourseMove.forward, skill.skillConfig.Angle);

        castEntity.indicateInfo = indicateInfo;

        // Lifetime is taken from the entity's own config.
        castEntity.time = castEntity.config.Time;

        castEntity.commit();
        MoveComponent castMove = castEntity.GetComponent<MoveComponent>();
        castMove.forward = sourseMove.forward;
        castMove.pos = skill.targetPoint;

        castMove.commit();
        castMove.commit(); 

        warnComponent.addCast(castEntity);
        warnComponent.commit();
  
        // The entity's keep-position action is fetched and its completion flag cleared so it runs
        // again, then it is added to the entity's actions.
        CastKeepPosAction action = castEntity.GetAction<CastKeepPosAction>();
        action.isComplete = false;
        castEntity.AddAction(action);
    }
}
