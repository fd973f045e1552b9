/// <summary>
/// Base of the skill phase orders: it caches the caster's model, move and motion components at
/// construction and holds the SkillInfo being run. Interrupt re-enables cooldown updates, reports
/// the interrupted skill to the caster and commits the skill.
/// </summary>
public class SkillOrder : InterruptDurationAction
{
    protected BattleData battleData;
    protected BattleEntity source;
    protected HeroModelComponent heroModelComponent;
    protected MotionComponent motionComponent;
    public SkillInfo skill;
    protected MoveComponent moveComponent;

    public SkillOrder(BattleData battleData,BattleEntity entity)
    {
        this.battleData = battleData;
        this.source = entity;
        this.heroModelComponent = source.GetComponent<HeroModelComponent>();
        this.moveComponent = source.GetComponent<MoveComponent>();
        this.motionComponent = source.GetComponent<MotionComponent>();
    }

    public override void Interrupt()
    {
        base.Interrupt();
        skill.isUpdateCd = true;
        source.InterruptSkill(skill);
        skill.commit();
    }
}
