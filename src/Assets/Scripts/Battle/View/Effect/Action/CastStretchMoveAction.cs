/*
 * Grows a cast entity's scale along z each frame until its lifetime runs out, then kills it. An
 * interrupt also kills it early.
 */
using UnityEngine;

public class CastStretchMoveAction : InterruptDurationUpdateAction
{
    private CastEntity target;
    private ScaleCompent scaleCompent;
    public CastStretchMoveAction(CastEntity entity) {
        target = entity;
        scaleCompent = target.GetComponent<ScaleCompent>();
    }

    public override void frameUpdate(float delta)
    {
        // If time starts at zero or below, nothing runs and isComplete is never set.
        if (target.time > 0) {
            Move();
            target.time -= delta;
            if (target.time <= 0) {
                isComplete = true;
                removeCast();
            }
        }
    }

    private void removeCast() {
        target.die();
    }

    private void Move()
    {
        //逐渐变长
        float length = scaleCompent.scale.z;
        // Each frame adds config.Speed times Time.deltaTime, capped at MaxLength. With Speed 10
        // and MaxLength 5, a z of 0 reaches the cap after 0.5 seconds.
        length += target.config.Speed * Time.deltaTime;
        length = Mathf.Min(length, target.config.MaxLength);
        Vector3 s = scaleCompent.scale;
        s.z = length;
        // x and y are reset to 1 every frame, so only z carries the stretch.
        s.x = 1;
        s.y = 1;
        scaleCompent.scale = s;

        scaleCompent.commit();
    }

    public override void Interrupt()
    {
        base.Interrupt();
        removeCast();
    }
}
