/// <summary>
/// Adds to or removes from the target's guard attribute an amount that GetFinalValue computes from
/// guard's role value plus its equipment value at the skill's level. ExecuteSkill fills skillValue,
/// ExecuteBuff fills buffValue, and RemoveBuff undoes the buff; each write is committed.
/// </summary>
public class Modifier_Effect_13 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // With roleValue 30 and equipValue 20, GetFinalValue receives 50. Existing skill and buff
        // bonuses are not part of that base, so one bonus never feeds into the next.
        var value = GetFinalValue(attr.guard.roleValue + attr.guard.equipValue,effect,skill.level);
        attr.guard.skillValue += value;
        attr.guard.commit();
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.guard.roleValue + attr.guard.equipValue,effect,skill.level);
        attr.guard.buffValue += value;
        attr.guard.commit();
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        // No ValidTarget check is made before the subtraction.
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.guard.roleValue + attr.guard.equipValue,effect,skill.level);
        attr.guard.buffValue -= value;
        attr.guard.commit();
    }
}
