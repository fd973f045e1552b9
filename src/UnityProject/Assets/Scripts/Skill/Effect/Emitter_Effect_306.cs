/*
 * Drops a stationary bullet at a random point within the skill's Range of its target point,
 * lasting the projectile's configured Time. Both skill and buff execution spawn it, without a
 * ValidTarget check. After registration, effect buffs are bound to the bullet and the caster's
 * ATTACK_BEFORE buffs run on it. Only then, if the projectile has the warn flag, a front sector
 * warning is built from the bullet's Attack buff and handed to the caster's WarnComponent.
 */
using UnityEngine;

/// <summary>
/// 生成实体特效
/// </summary>
public class Emitter_Effect_306 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        ExecuteToTarget(source, target, skill, effect);
    }
    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        ExecuteToTarget(source, target, skill, effect);
    }

    /// <summary>
    /// 伤害目标
    /// </summary>
    private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent sourceAttribute = source.GetComponent<AttributeComponent>();
        BulletComponent sourlebulletcom = source.GetComponent<BulletComponent>();
        IndicateComponent sourceicom = source.GetComponent<IndicateComponent>();
        MoveComponent smovecom = source.GetComponent<MoveComponent>();
        BuffComponent bufcom = source.GetComponent<BuffComponent>();
        HeroModelComponent heroModelCom = source.GetComponent<HeroModelComponent>();
        BulletEntity bulletEntity = new BulletEntity(source, skill, effect);
        bulletEntity.time = bulletEntity.config.Time;
        bulletEntity.commit();

        bulletEntity.GetComponent<AttributeComponent>().attack.roleValue = sourceAttribute.attackValue;
        //根据角色和instance的属性生成实体
        MoveComponent entityMoveCom = bulletEntity.GetComponent<MoveComponent>();
        entityMoveCom.forward = smovecom.forward;
        // The drop point comes from Utils.GetRandomPointInRange around targetPoint with bounds 0
        // and Range, so repeated casts can land at different spots.
        entityMoveCom.pos = Utils.GetRandomPointInRange(skill.targetPoint, 0, skill.skillConfig.Range);
        entityMoveCom.commit();
        bulletEntity.commit();

        sourlebulletcom.addBullet(bulletEntity);
        sourlebulletcom.commit();

        CastKeepPosAction action = bulletEntity.GetAction<CastKeepPosAction>();
        action.isComplete = false;
        bulletEntity.AddAction(action);

        //为effect绑定buff, 对自己就绑定自己的实体，对敌人就绑定给伤害的实体
        GetBuffByEffect(source, bulletEntity, skill, effect);

        //实体产生之前执行的buff(给自己离开即将结束的buff传递buff，配置到子弹里)
        for (int i = 0; i < bufcom.buffs.Count; i++) {
            if (bufcom.buffs[i].config.Occasion == ExecuteTime.ATTACK_BEFORE) {
                SkillExecutor.ExecuteBuff(source, bulletEntity, bufcom.buffs[i]);
            }
        }

        //增加指示
		if ((bulletEntity.config.ProjectileType & ProjectileType.warn) > 0) {
			// The warn flag is tested bitwise, so it can be combined with other ProjectileType
			// flags. This must come after GetBuffByEffect, because the warning's range and angle
			// come from the Attack buff bound to the bullet there. The bound buffs are expected to
			// include one of that type.
			WarnComponent warnCom = source.GetComponent<WarnComponent>();
			BuffInfo buffInfo = bulletEntity.GetComponent<BuffComponent>().GetBuffBySkillAndType(skill, BuffEffectType.Attack);
			FrontSectorInfo indicateInfo = new FrontSectorInfo();
			// The sector is centered on the drop point and faces the caster's direction, matching
			// the bullet's forward.
			indicateInfo.SetData(entityMoveCom.pos, buffInfo.config.Range, smovecom.forward, buffInfo.config.Angle);
			bulletEntity.indicateInfo = indicateInfo;
			warnCom.addCastNoProperty(bulletEntity);
			warnCom.commit();
        }
    }
}
