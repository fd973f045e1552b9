/*
 * Steers a cast entity toward a target entity like a homing projectile. Each frame it turns the
 * forward vector about the vertical axis by at most perFrameAngle degrees, then steps along it.
 * The cast dies when its time runs out or the action is interrupted. target is a public field that
 * must be set before the first frameUpdate, because the constructor only takes the source.
 */
using UnityEngine;

public class CastTraceMoveAction : InterruptDurationUpdateAction
{
    private CastEntity source;
    public BaseEntity target;
    private MoveComponent moveComponent;
    public float perFrameAngle;

    public CastTraceMoveAction(CastEntity entity) {
        this.source = entity;
        moveComponent = source.GetComponent<MoveComponent>();
    }

    public override void frameUpdate(float delta)
    {
        if (source.time > 0) {
            source.time -= delta;
            var targetMove = target.GetComponent<MoveComponent>();
            //朝向处理
            var targetRotate = targetMove.pos - moveComponent.pos;
            // Copying the source's forward y into the offset keeps the turn in the horizontal
            // plane.
            targetRotate.y = moveComponent.forward.y;
            var angle = Utils.AngleSigned(moveComponent.forward, targetRotate, Vector3.up);
            // A turn smaller than the cap is taken whole; otherwise the cap is applied in the
            // turn's direction. For example, 50 degrees off with perFrameAngle 10 turns 10 this
            // frame.
            if (Mathf.Abs(angle) < perFrameAngle)
            {
                moveComponent.forward = Quaternion.AngleAxis(angle, Vector3.up) * moveComponent.forward;
            }
            else
            {
                moveComponent.forward = Quaternion.AngleAxis(angle > 0 ? perFrameAngle : -perFrameAngle, Vector3.up) * moveComponent.forward;
            }

            //移动
            moveComponent.pos = moveComponent.pos + moveComponent.forward * Time.deltaTime;
            // The position was just advanced by forward times Time.deltaTime, so the length of
            // forward acts as the speed per second.
            moveComponent.commit();
            // The cast is killed before isComplete is set.
            if (source.time <= 0) {
                removeCast();
                isComplete = true;
            }
        }
    }

    protected override void complete()
    {
        base.complete();
    }

    private void removeCast()
    {
        source.die();
    }

    public override void Interrupt()
    {
        base.Interrupt();
        removeCast();
    }
}
