/// <summary>
/// Changes the target's maxHpRate attribute by an amount that GetFinalValue computes from
/// maxHpRate's role value plus its equipment value at the skill's level. ExecuteSkill adds the
/// amount to skillValue and ExecuteBuff adds it to buffValue. RemoveBuff takes a recomputed amount
/// out of buffValue, and every change is committed.
/// </summary>
public class Modifier_Effect_8 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // skillValue and buffValue are excluded from the base, so bonuses that are already applied
        // do not enlarge new ones.
        var value = GetFinalValue(attr.maxHpRate.roleValue + attr.maxHpRate.equipValue,effect,skill.level);
        attr.maxHpRate.skillValue += value;
        attr.maxHpRate.commit();
    }

    public override void ExecuteBuff(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        var value = GetFinalValue(attr.maxHpRate.roleValue + attr.maxHpRate.equipValue,effect,skill.level);
        attr.maxHpRate.buffValue += value;
        attr.maxHpRate.commit();
    }

    public override void RemoveBuff(BaseEntity source,BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // This reverses ExecuteBuff exactly only while maxHpRate's role value, its equipment value
        // and skill.level are the same.
        var value = GetFinalValue(attr.maxHpRate.roleValue + attr.maxHpRate.equipValue,effect,skill.level);
        attr.maxHpRate.buffValue -= value;
        attr.maxHpRate.commit();
    }
}
