/*
 * Turns a raw damage amount into a final DamageInfo and queues it on the hit entity's
 * DamageComponent, together with any thorns and life steal entries the hit spawns. The derived
 * effect classes compute the raw amount and call DamageToTarget, which picks one of three paths: a
 * fixed box hit, an invincible hit or a full calculation. The full calculation runs in a fixed
 * order: attribute bonus, career factor, critical, guard (cast skills only), then thorns and life
 * steal. Because thorns and life steal come last, they see the value after every multiplier. The
 * 501 effect passes damage in as a negative amount, and life steal negates the final value into a
 * positive one.
 */
using UnityEngine;

/// <summary>
/// 伤害特效
/// </summary>
public class Damage_Effect:BaseEffect
{
    /// <summary>
    /// 伤害目标
    /// </summary>
    protected void DamageToTarget(BaseEntity source, BaseEntity target, SkillInfo skillInfo, float addValue, DamageType damageType)
    {
        // The target's DamageComponent receives the main hit. CalcThorns and CalcLifeSteal also
        // put their side entries aimed at the attacker on this same component.
        DamageComponent targetDamage = target.GetComponent<DamageComponent>();
        DamageInfo damageInfo = new DamageInfo();
        damageInfo.source = source;
        damageInfo.target = target;
        damageInfo.skill = skillInfo;
        
        // Box entities skip attributes, status and every multiplier: each hit counts as a flat -1
        // with the caller's damage type.
        if(target is BoxEntity)
        {
            damageInfo.value = -1;
            damageInfo.damageType = damageType;
            targetDamage.AddDamage(damageInfo);
            return;
        }
        // While the invincible counter is above zero, the hit is still queued and marked
        // Invincible. No value is computed and no thorns or life steal entries are spawned.
        if(target.GetComponent<RoleStatusComponent>().invincible>0){
            damageInfo.damageType = DamageType.Invincible;
        }else{

            damageInfo.damageType = damageType;
            AttributeComponent sourceAttribute = source.GetComponent<AttributeComponent>();
            AttributeComponent targetAttribute = target.GetComponent<AttributeComponent>();

			if (skillInfo.skillConfig.SkillType == SkillType.cast) {
				// Bonus and reduction are summed as fractions. For example, addValue -100 with
				// skillDamageAdd 0.2 and skillDamageReduce -0.1 gives 0.1 and a value of -110.
				// Cast skills use this skill-specific pair; normal attacks use the general pair
				// further down.
				float attributeAdd = sourceAttribute.skillDamageAdd.value + targetAttribute.skillDamageReduce.value;
				damageInfo.value = addValue * (1 + attributeAdd);
				// Only a BattleEntity attacker goes through the career factor, and the target is
				// cast to BattleEntity as well.
				if(source is BattleEntity) {
					CalcCareerFactor(source as BattleEntity, target as BattleEntity, damageInfo);
				}
				CalcCritical(sourceAttribute, damageInfo);
				// Guard is rolled only for cast skills and only after the critical roll. A blocked
				// critical therefore keeps both multipliers but ends up typed DAMAGE.
				CalcGuard(sourceAttribute, targetAttribute, damageInfo);
				CalcThorns(targetDamage, targetAttribute, source, target, damageInfo);
				CalcLifeSteal(targetDamage, sourceAttribute, source, target, damageInfo);
			} else if (skillInfo.skillConfig.SkillType == SkillType.normal) {
				// Normal attacks use damageAdd and damageReduce and skip the guard roll. For any
				// other SkillType, only the damage type is set before the hit is queued.
				float attributeAdd = sourceAttribute.damageAdd.value + targetAttribute.damageReduce.value;
				damageInfo.value = addValue * (1 + attributeAdd);
				if(source is BattleEntity) {
					CalcCareerFactor(source as BattleEntity, target as BattleEntity, damageInfo);
				}
				CalcCritical(sourceAttribute, damageInfo);
				CalcThorns(targetDamage, targetAttribute, source, target, damageInfo);
				CalcLifeSteal(targetDamage, sourceAttribute, source, target, damageInfo);
			}
        }
        targetDamage.AddDamage(damageInfo);
    }

    //职业相克：战士-》法师-》弓箭手-》战士-》boss
    private void CalcCareerFactor(BattleEntity source, BattleEntity target, DamageInfo damageInfo) {
        // The first chain applies the counter bonus: each career deals 1.1 times damage to the
        // career it beats, so -110 becomes -121.
        if(source.roleConfig.Career == CareerType.Warrior && target.roleConfig.Career == CareerType.Wizard) {
            damageInfo.value *= 1.1f;
        } else if(source.roleConfig.Career == CareerType.Wizard && target.roleConfig.Career == CareerType.Archer) {
            damageInfo.value *= 1.1f;
        } else if(source.roleConfig.Career == CareerType.Archer && target.roleConfig.Career == CareerType.Warrior) {
            damageInfo.value *= 1.1f;
        }
        // The second chain scales damage against a Boss by the attacker's career: 0.85 for
        // Warrior, 1.15 for Wizard and 1 for Archer. Since the target has one career, a pair
        // matches at most one branch of each chain.
        if(source.roleConfig.Career == CareerType.Warrior && target.roleConfig.Career == CareerType.Boss) {
            damageInfo.value *= 0.85f;
        } else if(source.roleConfig.Career == CareerType.Wizard && target.roleConfig.Career == CareerType.Boss) {
            damageInfo.value *= 1.15f;
        } else if(source.roleConfig.Career == CareerType.Archer && target.roleConfig.Career == CareerType.Boss) {
            damageInfo.value *= 1f;
        }
    }

    /// <summary>
    /// 计算暴击
    /// </summary>
    public void CalcCritical(AttributeComponent sourceAttribute, DamageInfo damageInfo) {
        // When critical is zero the roll is skipped entirely. On success the value is multiplied
        // by criticalDamage and the type becomes CRITICAL; for example, -110 with 1.5 becomes
        // -165.
        if(sourceAttribute.critical.value > 0 && Utils.CountRoundRandom(0, 1f) < sourceAttribute.critical.value) {
            damageInfo.value *= sourceAttribute.criticalDamage.value;
            damageInfo.damageType = DamageType.CRITICAL;
        }
    }
    /// <summary>
    /// 计算格挡
    /// </summary>
    public void CalcGuard(AttributeComponent sourceAttribute, AttributeComponent targetAttribute, DamageInfo damageInfo)
    {
        // A successful block keeps 30 percent of the value, so -165 becomes -49.5.
        if (targetAttribute.guard.value > 0 && Utils.CountRoundRandom(0, 1f) < targetAttribute.guard.value) {
            damageInfo.value *= 0.3f;
            damageInfo.damageType = DamageType.DAMAGE;
        }
    }

    /// <summary>
    /// 反伤
    /// </summary>
    /// <param name="damageComponent"></param>
    /// <param name="targetAttribute"></param>
    /// <param name="source"></param>
    /// <param name="target"></param>
    /// <param name="damageInfo"></param>
    public void CalcThorns(DamageComponent damageComponent, AttributeComponent targetAttribute, BaseEntity source, BaseEntity target, DamageInfo damageInfo)
    {
        //反伤是相对于这一次伤害的数值加上自己的反伤属性数值
        if (targetAttribute.thorns.value !=0)
        {
            DamageInfo targetDamageInfo = new DamageInfo();
            targetDamageInfo.source = target;
            targetDamageInfo.target = source;
            targetDamageInfo.skill = damageInfo.skill;
			// The reflected amount is scaled from the final hit value: with thorns 0.2, a hit of
			// -110 sends -22 back. The entry goes to the hit entity's DamageComponent with the
			// attacker as its target.
			targetDamageInfo.value = targetAttribute.thorns.value* damageInfo.value;
            targetDamageInfo.damageType = DamageType.Thorns;
            damageComponent.AddDamage(targetDamageInfo);
        }
    }


    /// <summary>
    /// 吸血
    /// </summary>
    /// <param name="damageComponent"></param>
    /// <param name="sourceAttribute"></param>
    /// <param name="source"></param>
    /// <param name="target"></param>
    /// <param name="damageInfo"></param>
    public void CalcLifeSteal(DamageComponent damageComponent, AttributeComponent sourceAttribute, BaseEntity source, BaseEntity target, DamageInfo damageInfo)
    {
        //计算吸血，数值为生命伤害值*吸血概率
        if (sourceAttribute.lifeSteal.value !=0)
        {
            DamageInfo sourceDamageInfo = new DamageInfo();
            sourceDamageInfo.source = source;
            sourceDamageInfo.target = source;
            sourceDamageInfo.skill = damageInfo.skill;
            // The minus sign turns a negative hit into a positive amount aimed at the attacker
            // itself: lifeSteal 0.1 on a hit of -110 yields +11.
            sourceDamageInfo.value = -sourceAttribute.lifeSteal.value * damageInfo.value;
            sourceDamageInfo.damageType = DamageType.LifeSteal;
            // Like the thorns entry, this is queued on the hit entity's DamageComponent, not on
            // the attacker's.
            damageComponent.AddDamage(sourceDamageInfo);
        }
    }

}
