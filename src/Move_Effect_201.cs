/*
 * Forces a hittable BattleEntity target to move. On both the skill path and the buff path, execute
 * checks the target and reads its RoleStatusComponent. It then takes a direction from
 * getDirection, using the source's and the target's MoveComponent as the effect's CompelMoveType
 * requires. It queues a HeroCompelMoveAction on the target with that direction and a magnitude
 * from GetFinalValue with base 0 at the skill's level. The action cannot be interrupted and has
 * duration 0.1.
 */
using System;
using UnityEngine;

public class Move_Effect_201:BaseEffect
{
    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        execute(source,target,skill,effect);
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        execute(source,target,skill,effect);
    }

    private void execute(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        // Targets that are not a BattleEntity are ignored. The cast below relies on this check.
        if(target is BattleEntity)
        {
            MoveComponent me_MovementComponent = source.GetComponent<MoveComponent>();
            BattleEntity enemy = (BattleEntity)target;
            var status = target.GetComponent<RoleStatusComponent>();
            // A target whose status rejects hits gets no action queued.
            if(status.isCanHited())
            {
                MoveComponent enemy_MovementComponent = enemy.GetComponent<MoveComponent>();
                //根据配置将方向、速度叠加到角色的moveHandle中
                Vector3 direct = getDirection(me_MovementComponent,enemy_MovementComponent,effect);
                // The base of 0 means the magnitude comes only from what GetFinalValue computes
                // from the effect and skill.level.
                HeroCompelMoveAction handle = new HeroCompelMoveAction(enemy,direct,GetFinalValue(0f,effect,skill.level));
                handle.canInterrupt = false;
                handle.duration = 0.1f;
                enemy.AddAction(handle);
            }
        }
    }

    /// <summary>
    /// Returns a unit direction in which to push the target. An unlisted CompelMoveType throws.
    /// </summary>
    private Vector3 getDirection(MoveComponent moveComponent,MoveComponent targetMoveComponent, EffectConfig effect)
    {
        switch(effect.CompelMoveType)
        {
            case CompelMoveType.SourceToTarget:
                // This pushes the target straight away from the source. If both positions
                // coincide, Unity's normalized returns the zero vector and no direction results.
                return  (targetMoveComponent.pos - moveComponent.pos).normalized;
            // This uses the source's own facing, whatever the target's position.
            case CompelMoveType.Forward:
                return moveComponent.forward.normalized;
            case CompelMoveType.LeftOrRight:
                // Rotating forward by -90 degrees about the up axis gives the source's left side.
                // For forward (0,0,1) this is (-1,0,0).
                var left = Quaternion.AngleAxis(-90,Vector3.up)*moveComponent.forward;
                // The target is pushed toward whichever side of the source it is on. With left
                // (-1,0,0) and the target at relative (2,0,1), the dot product is negative, so the
                // result is (1,0,0).
                if(Vector3.Dot(left.normalized,(targetMoveComponent.pos - moveComponent.pos).normalized) > 0)
                {
                    return left.normalized;
                }
                else
                {
                    return -left.normalized;
                }
            default:
                throw new Exception("错误的击退方向。");
        }
    }
}
