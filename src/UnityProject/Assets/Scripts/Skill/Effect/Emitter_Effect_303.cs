/*
 * Spawns a bullet aimed at the skill's target point, or homing on the first selected target when
 * the skill has one. The direction is the horizontal line from the model's bullet position to the
 * target point, scaled by speed. As in the 301 emitter, normal attacks scale speed and shorten the
 * lifetime by attack speed, so the travel distance stays at Range. After the bullet and its move
 * action are registered, effect buffs are bound to it and the caster's ATTACK_BEFORE buffs run on
 * it. Running as a buff does nothing.
 */
using UnityEngine;

/// <summary>
/// 生成实体特效
/// </summary>
public class Emitter_Effect_303 : BaseEffect
{
    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        AttributeComponent sourceAttribute = source.GetComponent<AttributeComponent>();
        BulletComponent sourlebulletcom = source.GetComponent<BulletComponent>();
        IndicateComponent sourceicom = source.GetComponent<IndicateComponent>();
        MoveComponent smovecom = source.GetComponent<MoveComponent>();
        BuffComponent bufcom = source.GetComponent<BuffComponent>();
        HeroModelComponent heroModelCom = source.GetComponent<HeroModelComponent>();
        BulletEntity bulletEntity = new BulletEntity(source, skill, effect);
        bulletEntity.time = skill.skillConfig.Range / bulletEntity.config.Speed;
        bulletEntity.commit();

        bulletEntity.GetComponent<AttributeComponent>().attack.roleValue = GetFinalValue(sourceAttribute.attackValue, effect, skill.level);
        //根据角色和instance的属性生成实体
        MoveComponent entityMoveCom = bulletEntity.GetComponent<MoveComponent>();
        entityMoveCom.forward = getDirection(source, skill);
        if (skill.skillConfig.SkillType == SkillType.normal) {
            entityMoveCom.forward *= bulletEntity.config.Speed * sourceAttribute.attackSpeedValue;
            bulletEntity.time /= sourceAttribute.attackSpeedValue;
        } else {
            entityMoveCom.forward *= bulletEntity.config.Speed;
        }
        entityMoveCom.pos = heroModelCom.bulletPos;
        entityMoveCom.commit();
        sourlebulletcom.addBullet(bulletEntity);
        sourlebulletcom.commit();
        
        // With a selected target, the bullet tracks skillTarget[0] using RotateAngle as its
        // per-frame turn. With an empty list, it flies straight along the computed direction.
        if(skill.skillTarget.Count > 0) {
            CastTraceMoveAction action = bulletEntity.GetAction<CastTraceMoveAction>();
            action.perFrameAngle = bulletEntity.config.RotateAngle;
            action.target = skill.skillTarget[0];
            action.isComplete = false;
            bulletEntity.AddAction(action);
        } else {
            CastDirectionMoveAction action = bulletEntity.GetAction<CastDirectionMoveAction>();

            action.isComplete = false;
            bulletEntity.AddAction(action);
        }       

        //为effect绑定buff, 对自己就绑定自己的实体，对敌人就绑定给伤害的实体
        GetBuffByEffect(source, bulletEntity, skill, effect);
        //实体产生之前执行的buff(给自己离开即将结束的buff传递buff，配置到子弹里)
        for (int i = 0; i < bufcom.buffs.Count; i++) {
            if (bufcom.buffs[i].config.Occasion == ExecuteTime.ATTACK_BEFORE) {
                SkillExecutor.ExecuteBuff(source, bulletEntity, bufcom.buffs[i]);
            }
        }
    }

    private static Vector3 getDirection(BaseEntity source, SkillInfo skill) {
        HeroModelComponent heroModelCom = source.GetComponent<HeroModelComponent>();
        // Zeroing y keeps the shot level: bulletPos (0,1,0) and targetPoint (3,0,4) give (3,0,4),
        // which normalizes to (0.6,0,0.8). If the target point lies straight above or below the
        // bullet position, the vector is zero. Unity normalizes that to zero, leaving the bullet
        // no velocity.
        Vector3 dir = skill.targetPoint - heroModelCom.bulletPos;
        dir.y = 0;
        return dir.normalized;
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {

    }

    /// <summary>
    /// 伤害目标
    /// </summary>
    private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {

    }
}
