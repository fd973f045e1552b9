/// <summary>
/// Adds to the target's cure attribute an amount that GetFinalValue derives from cure's role value
/// plus its equipment value at the skill's level. ExecuteSkill writes the amount into skillValue
/// and ExecuteBuff writes it into buffValue. RemoveBuff subtracts a freshly computed amount from
/// buffValue, and every write is followed by commit.
/// </summary>
public class Modifier_Effect_11 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            // An invalid target returns before anything is written or committed.
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.cure.roleValue + attr.cure.equipValue,effect,skill.level);
        attr.cure.skillValue += value;
        attr.cure.commit();
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.cure.roleValue + attr.cure.equipValue,effect,skill.level);
        attr.cure.buffValue += value;
        attr.cure.commit();
    }

    public override void RemoveBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // The amount is recomputed here, not stored, so this cancels ExecuteBuff exactly only
        // while cure's role value, equipment value and skill.level are unchanged.
        var value = GetFinalValue(attr.cure.roleValue + attr.cure.equipValue,effect,skill.level);
        attr.cure.buffValue -= value;
        attr.cure.commit();
    }
}
