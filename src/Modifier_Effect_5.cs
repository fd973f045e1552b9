/// <summary>
/// Changes the target's moveSpeed attribute by an amount that GetFinalValue derives from
/// moveSpeed's role value plus its equipment value and the skill level. ExecuteSkill stores the
/// amount in skillValue and ExecuteBuff stores it in buffValue. RemoveBuff subtracts the recomputed
/// amount from buffValue, and each write is committed.
/// </summary>
public class Modifier_Effect_5 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // With role 5 and equip 1, GetFinalValue receives 6.
        var value = GetFinalValue(attr.moveSpeed.roleValue + attr.moveSpeed.equipValue,effect,skill.level);
        attr.moveSpeed.skillValue += value;
        attr.moveSpeed.commit();
    }

    public override void ExecuteBuff(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.moveSpeed.roleValue + attr.moveSpeed.equipValue,effect,skill.level);
        attr.moveSpeed.buffValue += value;
        attr.moveSpeed.commit();
    }

    public override void RemoveBuff(BaseEntity source,BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // The removal recomputes from the current base, so it cancels ExecuteBuff exactly only if
        // the base and the level have not changed.
        var value = GetFinalValue(attr.moveSpeed.roleValue + attr.moveSpeed.equipValue,effect,skill.level);
        attr.moveSpeed.buffValue -= value;
        attr.moveSpeed.commit();
    }
}
