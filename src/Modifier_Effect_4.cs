/// <summary>
/// Raises the target's attackSpeedRate attribute by an amount that GetFinalValue computes from
/// attackSpeedRate's role value plus its equipment value at the skill's level. A skill adds to
/// skillValue and a buff adds to buffValue. Removing the buff subtracts a recomputed amount from
/// buffValue, and commit runs after every write.
/// </summary>
public class Modifier_Effect_4 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // Bonuses already held in skillValue or buffValue are not part of the base, so they do not
        // scale this addition.
        var value = GetFinalValue(attr.attackSpeedRate.roleValue + attr.attackSpeedRate.equipValue,effect,skill.level);
        attr.attackSpeedRate.skillValue += value;
        attr.attackSpeedRate.commit();
    }

    public override void ExecuteBuff(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.attackSpeedRate.roleValue + attr.attackSpeedRate.equipValue,effect,skill.level);
        attr.attackSpeedRate.buffValue += value;
        attr.attackSpeedRate.commit();
    }

    public override void RemoveBuff(BaseEntity source,BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // This equals the earlier addition only while the role value, the equipment value and
        // skill.level are unchanged.
        var value = GetFinalValue(attr.attackSpeedRate.roleValue + attr.attackSpeedRate.equipValue,effect,skill.level);
        attr.attackSpeedRate.buffValue -= value;
        attr.attackSpeedRate.commit();
    }
}
