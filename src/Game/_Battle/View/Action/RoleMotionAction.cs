/*
 * Picks a role's animation each frame from its status, in a fixed priority order: death, stun,
 * freeze, hit reaction, attack motion, movement, then standing. It runs only while the battle
 * state is Fight, then commits the motion.
 */
using UnityEngine;

public class RoleMotionAction : BaseAction
{
    private BattleData battleData;
    private BaseEntity target;
    private MotionComponent motionComponent;
    private RoleStatusComponent statusComponent;
    private AttributeComponent attributeComponent;

    public RoleMotionAction(BattleData battleData, BaseEntity entity) {
        this.battleData = battleData;
        target = entity;
        motionComponent = target.GetComponent<MotionComponent>();
        statusComponent = target.GetComponent<RoleStatusComponent>();
        attributeComponent = target.GetComponent<AttributeComponent>();
    }

    public override void frameUpdate(float delta)
    {
        if (battleData.state != GameState.Fight)
        {
            return;
        }
        // The order matters here: a role that is both dead and stunned shows Die.
        if (statusComponent.isDead)
        {
            motionComponent.motion = MotionState.Die;
        }
        else if (statusComponent.isStun())
        {
            motionComponent.motion = MotionState.Stand;
        }
        else if (statusComponent.isIce())
        {
            //冰冻时保持当前动作
        }
        else if (statusComponent.isHited > 0)
        {
            motionComponent.motion = MotionState.Hited;
        }
        else if (statusComponent.attackMotion != MotionState.None)
        {
            motionComponent.motion = statusComponent.attackMotion;
        }
        else if(statusComponent.isMove > 0)
        {
            // Move playback speed scales with move speed relative to 4.5. A moveSpeedValue of 9
            // plays at 2.0, and one of 2.25 plays at 0.5.
            motionComponent.motionSpeed = 1.0f * (attributeComponent.moveSpeedValue / 4.5f) ;
            motionComponent.motion = MotionState.Move;
        }
        else
        {
            motionComponent.motion = MotionState.Stand;
        }
        // Move and the three attack motions keep their speed, with attacks keeping whatever was
        // set before. Every other motion, including a frozen role's held one, resets to 1.
        if (motionComponent.motion != MotionState.Move
           && motionComponent.motion != MotionState.Attack1
           && motionComponent.motion != MotionState.Attack2
           && motionComponent.motion != MotionState.Attack3)
        {
            motionComponent.motionSpeed = 1;
        }

        motionComponent.commit();
    }
}
