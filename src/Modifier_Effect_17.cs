/// <summary>
/// Changes the target's rotateSpeed attribute by an amount that GetFinalValue derives from
/// rotateSpeed's role value plus its equipment value and the skill level. A skill adds to
/// skillValue and a buff adds to buffValue. Ending the buff subtracts the recomputed amount from
/// buffValue, and commit runs after each write.
/// </summary>
public class Modifier_Effect_17 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // Only the role and equipment values form the base, so existing skill or buff bonuses do
        // not scale the new one.
        var value = GetFinalValue(attr.rotateSpeed.roleValue + attr.rotateSpeed.equipValue,effect,skill.level);
        attr.rotateSpeed.skillValue += value;
        attr.rotateSpeed.commit();
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.rotateSpeed.roleValue + attr.rotateSpeed.equipValue,effect,skill.level);
        attr.rotateSpeed.buffValue += value;
        attr.rotateSpeed.commit();
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // This equals the amount ExecuteBuff added only if the base and skill.level are unchanged.
        var value = GetFinalValue(attr.rotateSpeed.roleValue + attr.rotateSpeed.equipValue,effect,skill.level);
        attr.rotateSpeed.buffValue -= value;
        attr.rotateSpeed.commit();
    }
}
