/// <summary>
/// 伤害特效
/// </summary>
public class Damage_Effect_501:Damage_Effect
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
    /// 伤害目标
    /// </summary>
    private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent sourceAttribute;
        sourceAttribute = source.GetComponent<AttributeComponent>();
        // GetFinalValue on the attacker's attack is negated, so damage enters DamageToTarget as a
        // negative value. For a bullet, this reads the bullet's own AttributeComponent, whose
        // attack roleValue the emitters set at spawn.
        float _addValue =-GetFinalValue(sourceAttribute.attackValue, effect, skill.level);
        if (source is BattleEntity)
        {
            DamageToTarget(source, target, skill, _addValue, DamageType.DAMAGE);
        } else if (source is BulletEntity)
        {
            // For a bullet, the owning entity is passed as the attacker, so career, critical,
            // thorns and life steal use the owner's attributes. Any other source type does
            // nothing.
            DamageToTarget(((BulletEntity)source).source, target, skill, _addValue, DamageType.DAMAGE);
        }
    }
}
