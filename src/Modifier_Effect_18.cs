/// <summary>
/// Modifies the target's rotateSpeedRate attribute by an amount that GetFinalValue computes from
/// rotateSpeedRate's role value plus its equipment value at the skill's level. ExecuteSkill puts
/// the amount into skillValue, ExecuteBuff puts it into buffValue, and RemoveBuff takes a
/// recomputed amount back out of buffValue. Commit follows each change.
/// </summary>
public class Modifier_Effect_18 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // With role 0.2 and equip 0.1, GetFinalValue receives 0.3.
        var value = GetFinalValue(attr.rotateSpeedRate.roleValue + attr.rotateSpeedRate.equipValue,effect,skill.level);
        attr.rotateSpeedRate.skillValue += value;
        attr.rotateSpeedRate.commit();
    }

    public override void ExecuteBuff(BaseEntity source,BaseEntity target,  SkillInfo skill,  EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.rotateSpeedRate.roleValue + attr.rotateSpeedRate.equipValue,effect,skill.level);
        attr.rotateSpeedRate.buffValue += value;
        attr.rotateSpeedRate.commit();
    }

    public override void RemoveBuff(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // The subtraction cancels the earlier buff only if roleValue, equipValue and skill.level
        // have stayed the same.
        var value = GetFinalValue(attr.rotateSpeedRate.roleValue + attr.rotateSpeedRate.equipValue,effect,skill.level);
        attr.rotateSpeedRate.buffValue -= value;
        attr.rotateSpeedRate.commit();
    }
}
