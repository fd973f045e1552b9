/// <summary>
/// Applies one amount to two attributes, skillDamageReduce and damageReduce. GetFinalValue computes
/// that amount only from skillDamageReduce's role value plus its equipment value and the skill
/// level. ExecuteSkill adds it to both skillValue fields, ExecuteBuff adds it to both buffValue
/// fields, and RemoveBuff subtracts it from both, committing each attribute after its write.
/// </summary>
public class Modifier_Effect_16 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        var attr = target.GetComponent<AttributeComponent>();
        // damageReduce receives the same value even though its own base values play no part in
        // computing it.
        var value = GetFinalValue(attr.skillDamageReduce.roleValue + attr.skillDamageReduce.equipValue,effect,skill.level);
        attr.skillDamageReduce.skillValue += value;
        attr.skillDamageReduce.commit();
        attr.damageReduce.skillValue += value;
        attr.damageReduce.commit();
    }

    public override void ExecuteBuff(BaseEntity source,BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }

        var attr = target.GetComponent<AttributeComponent>();
        // With skillDamageReduce role 10 and equip 5, GetFinalValue gets 15, and its result is
        // added to both attributes.
        var value = GetFinalValue(attr.skillDamageReduce.roleValue + attr.skillDamageReduce.equipValue,effect,skill.level);
        attr.skillDamageReduce.buffValue += value;
        attr.skillDamageReduce.commit();
        attr.damageReduce.buffValue += value;
        attr.damageReduce.commit();
    }

    public override void RemoveBuff(BaseEntity source,BaseEntity target,  SkillInfo skill, EffectConfig effect)
    {
        var attr = target.GetComponent<AttributeComponent>();
        // The removal recomputes from skillDamageReduce's current base. Both attributes return to
        // their earlier values only if that base and skill.level match the time the buff was
        // applied.
        var value = GetFinalValue(attr.skillDamageReduce.roleValue + attr.skillDamageReduce.equipValue,effect,skill.level);
        attr.skillDamageReduce.buffValue -= value;
        attr.skillDamageReduce.commit();
        attr.damageReduce.buffValue -= value;
        attr.damageReduce.commit();
    }
}
