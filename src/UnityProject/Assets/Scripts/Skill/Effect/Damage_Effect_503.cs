/// <summary>
/// 直接治疗
/// </summary>
public class Damage_Effect_503 : Damage_Effect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        ExecuteToTarget(source, target, skill, effect);
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        ExecuteToTarget(source, target, skill, effect);
    }

    /// <summary>
    /// 施加治疗
    /// </summary>
    private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent sourceAttribute;
        sourceAttribute = source.GetComponent<AttributeComponent>();
        // The base passed is 0, so the heal amount comes from the effect configuration and skill
        // level alone, not from any attribute.
        float _addValue = GetFinalValue(0, effect, skill.level);

        //施加治疗
        DamageInfo healDamageInfo = new DamageInfo();
        healDamageInfo.source = source;
        healDamageInfo.target = target;
        healDamageInfo.skill = skill;
        healDamageInfo.value = _addValue;
        healDamageInfo.damageType = DamageType.CURE;
        // The entry goes straight to the target's DamageComponent as a CURE value, bypassing
        // DamageToTarget. Invincibility, attribute bonuses, critical, guard, thorns and life steal
        // therefore never apply.
        target.GetComponent<DamageComponent>().AddDamage(healDamageInfo);
    }
}
