/// <summary>
/// 警告: 在目标点显示技能即将落下的范围, 到时消失
/// </summary>
public class WarnEntity : CastEntity
{
    public WarnEntity(BaseEntity source, SkillInfo skill, EffectConfig effect) : base(source, skill, effect)
    {
    }

    protected override void OnDie()
    {
        // Without a WarnComponent nothing happens; otherwise this cast is removed from it and the
        // change is committed.
        WarnComponent warnComponent = GetComponent<WarnComponent>();
        if (warnComponent != null)
        {
            warnComponent.removeCast(this);
            warnComponent.commit();
        }
    }
}
