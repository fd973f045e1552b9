/// <summary>
/// Raises the target's attackRate attribute by an amount that GetFinalValue computes from
/// attackRate's role value plus its equipment value at the skill's level. A skill adds to
/// skillValue and a buff adds to buffValue. RemoveBuff subtracts a freshly computed amount from
/// buffValue, and commit follows every write.
/// </summary>
public class Modifier_Effect_2 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // Only the role and equipment values are passed in, so bonuses already applied do not
        // enlarge this one.
        var value = GetFinalValue(attr.attackRate.roleValue + attr.attackRate.equipValue,effect,skill.level);
        attr.attackRate.skillValue += value;
        attr.attackRate.commit();
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.attackRate.roleValue + attr.attackRate.equipValue,effect,skill.level);
        attr.attackRate.buffValue += value;
        attr.attackRate.commit();
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // The buff is undone exactly only if attackRate's role value, its equipment value and
        // skill.level are the same as at application.
        var value = GetFinalValue(attr.attackRate.roleValue + attr.attackRate.equipValue,effect,skill.level);
        attr.attackRate.buffValue -= value;
        attr.attackRate.commit();
    }
}
