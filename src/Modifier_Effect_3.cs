/// <summary>
/// Changes the target's attackSpeed attribute by an amount that GetFinalValue derives from
/// attackSpeed's role value plus its equipment value and the skill level. ExecuteSkill writes the
/// amount into skillValue and ExecuteBuff writes it into buffValue. RemoveBuff reverses the buff
/// from buffValue, and each change is committed.
/// </summary>
public class Modifier_Effect_3 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // With roleValue 1.0 and equipValue 0.5, the base handed to GetFinalValue is 1.5.
        var value = GetFinalValue(attr.attackSpeed.roleValue + attr.attackSpeed.equipValue,effect,skill.level);
        attr.attackSpeed.skillValue += value;
        attr.attackSpeed.commit();
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.attackSpeed.roleValue + attr.attackSpeed.equipValue,effect,skill.level);
        attr.attackSpeed.buffValue += value;
        attr.attackSpeed.commit();
    }
    
    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // The amount is recalculated rather than remembered, so this cancels the earlier addition
        // only if the base and the level are unchanged.
        var value = GetFinalValue(attr.attackSpeed.roleValue + attr.attackSpeed.equipValue,effect,skill.level);
        attr.attackSpeed.buffValue -= value;
        attr.attackSpeed.commit();
    }
}
