/// <summary>
/// Adds to the target's maxHp attribute an amount that GetFinalValue derives from maxHp's role
/// value plus its equipment value and the skill level. A skill writes the amount into skillValue
/// and a buff writes it into buffValue. RemoveBuff subtracts a recomputed amount from buffValue,
/// and commit follows each write.
/// </summary>
public class Modifier_Effect_7 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // With roleValue 1000 and equipValue 200, GetFinalValue receives 1200.
        var value = GetFinalValue(attr.maxHp.roleValue + attr.maxHp.equipValue,effect,skill.level);
        attr.maxHp.skillValue += value;
        attr.maxHp.commit();
    }

    public override void ExecuteBuff(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.maxHp.roleValue + attr.maxHp.equipValue,effect,skill.level);
        attr.maxHp.buffValue += value;
        attr.maxHp.commit();
    }

    public override void RemoveBuff(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // The subtraction matches the earlier addition only if the base values and skill.level are
        // unchanged.
        var value = GetFinalValue(attr.maxHp.roleValue + attr.maxHp.equipValue,effect,skill.level);
        attr.maxHp.buffValue -= value;
        attr.maxHp.commit();
    }
}
