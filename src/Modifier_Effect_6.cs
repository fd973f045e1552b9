/// <summary>
/// Modifies the target's moveSpeedRate attribute by an amount that GetFinalValue computes from
/// moveSpeedRate's role value plus its equipment value at the skill's level. Skill use adds to
/// skillValue, buff use adds to buffValue, and buff removal subtracts a recomputed amount from
/// buffValue. Commit follows every change.
/// </summary>
public class Modifier_Effect_6 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // Only the role and equipment values form the base, so stacked skill or buff bonuses do
        // not feed back into it.
        var value = GetFinalValue(attr.moveSpeedRate.roleValue + attr.moveSpeedRate.equipValue,effect,skill.level);
        attr.moveSpeedRate.skillValue += value;
        attr.moveSpeedRate.commit();
    }

    public override void ExecuteBuff(BaseEntity source,BaseEntity target,SkillInfo skill,  EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.moveSpeedRate.roleValue + attr.moveSpeedRate.equipValue,effect,skill.level);
        attr.moveSpeedRate.buffValue += value;
        attr.moveSpeedRate.commit();
    }

    public override void RemoveBuff(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // This undoes the buff exactly only while roleValue, equipValue and skill.level are
        // unchanged.
        var value = GetFinalValue(attr.moveSpeedRate.roleValue + attr.moveSpeedRate.equipValue,effect,skill.level);
        attr.moveSpeedRate.buffValue -= value;
        attr.moveSpeedRate.commit();
    }
}
