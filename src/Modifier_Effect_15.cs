/// <summary>
/// Adjusts the target's cdReduceRate attribute by an amount that GetFinalValue computes from
/// cdReduceRate's role value plus its equipment value at the skill's level. Skill execution adds to
/// skillValue and buff execution adds to buffValue. Buff removal subtracts the recomputed amount
/// from buffValue, and each write ends with commit.
/// </summary>
public class Modifier_Effect_15 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // The base passed in leaves out skillValue and buffValue, so earlier bonuses do not
        // enlarge this one.
        var value = GetFinalValue(attr.cdReduceRate.roleValue + attr.cdReduceRate.equipValue,effect,skill.level);
        attr.cdReduceRate.skillValue += value;
        attr.cdReduceRate.commit();
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target,  SkillInfo skill,  EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.cdReduceRate.roleValue + attr.cdReduceRate.equipValue,effect,skill.level);
        attr.cdReduceRate.buffValue += value;
        attr.cdReduceRate.commit();
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target,  SkillInfo skill,  EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // This recomputation undoes ExecuteBuff only while the role value, the equipment value and
        // skill.level are unchanged.
        var value = GetFinalValue(attr.cdReduceRate.roleValue + attr.cdReduceRate.equipValue,effect,skill.level);
        attr.cdReduceRate.buffValue -= value;
        attr.cdReduceRate.commit();
    }
}
