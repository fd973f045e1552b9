/// <summary>
/// Raises the target's skillDamageAdd attribute by an amount that GetFinalValue derives from its
/// role value plus its equipment value and the skill level. A skill stores the amount in skillValue
/// and a buff stores it in buffValue. RemoveBuff subtracts a recomputed amount from buffValue, and
/// commit follows every change.
/// </summary>
public class Modifier_Effect_14 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // Only the role and equipment parts form the base, so stacking several of these effects
        // does not compound.
        var value = GetFinalValue(attr.skillDamageAdd.roleValue + attr.skillDamageAdd.equipValue,effect,skill.level);
        attr.skillDamageAdd.skillValue += value;
        attr.skillDamageAdd.commit();
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.skillDamageAdd.roleValue + attr.skillDamageAdd.equipValue,effect,skill.level);
        attr.skillDamageAdd.buffValue += value;
        attr.skillDamageAdd.commit();
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // The subtraction equals the earlier addition only if roleValue, equipValue and
        // skill.level are the same as when the buff was applied.
        var value = GetFinalValue(attr.skillDamageAdd.roleValue + attr.skillDamageAdd.equipValue,effect,skill.level);
        attr.skillDamageAdd.buffValue -= value;
        attr.skillDamageAdd.commit();
    }
}
