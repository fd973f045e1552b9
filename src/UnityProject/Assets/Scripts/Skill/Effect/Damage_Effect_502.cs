/// <summary>
/// 固定值伤害特效
/// </summary>
public class Damage_Effect_502 : Damage_Effect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        ExecuteToTarget(source, target, skill,effect);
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
		source.GetComponent<AttributeComponent>();
		// The base is 0 and the result is not negated, unlike 501. The configured value and its
		// sign therefore pass straight to DamageToTarget without any attack scaling.
		float _addValue = GetFinalValue(0, effect, skill.level);
        // SafeAreaEntity sources are accepted here and treated like a battle entity attacker.
        // Bullets credit their owner, and any other source does nothing.
        if (source is BattleEntity || source is SafeAreaEntity)
        {
            DamageToTarget(source, target, skill, _addValue, DamageType.DAMAGE);
        } else if (source is BulletEntity)
        {
            DamageToTarget(((BulletEntity)source).source, target, skill, _addValue, DamageType.DAMAGE);
        }
    }
}
