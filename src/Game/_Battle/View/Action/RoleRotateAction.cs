/*
 * Turns a role's forward vector toward moveComponent.rotateDirection about the vertical axis, by
 * at most rotateSpeedValue degrees per frame, whenever its status allows rotation.
 */
using UnityEngine;

public class RoleRotateAction : BaseAction
{
    private BaseEntity target;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    private HeroModelComponent modelComponent;

    public RoleRotateAction(BaseEntity entity) {
        target = entity;
        moveComponent = target.GetComponent<MoveComponent>();
        attributeComponent = target.GetComponent<AttributeComponent>();
        modelComponent = target.GetComponent<HeroModelComponent>();
    }

    public override void frameUpdate(float delta)
    {
        if (!target.GetComponent<RoleStatusComponent>().isCanRotate())
        {
            return;
        }
        //朝向处理
        var targetRotate = moveComponent.rotateDirection;
        var angle = Utils.AngleSigned(moveComponent.forward, targetRotate, Vector3.up);
        // The cap applies per frame, not per second. With rotateSpeedValue 15, a 40-degree gap
        // closes in three frames (15, 15, 10).
        if (Mathf.Abs(angle) < attributeComponent.rotateSpeedValue)
        {
            moveComponent.forward = Quaternion.AngleAxis(angle, Vector3.up) * moveComponent.forward;
            // Normalising keeps forward at unit length, which RoleMoveAction multiplies by speed.
            moveComponent.forward.Normalize();
            moveComponent.commit();
        }
        else
        {
            moveComponent.forward = Quaternion.AngleAxis(angle > 0 ? attributeComponent.rotateSpeedValue : -attributeComponent.rotateSpeedValue, Vector3.up) * moveComponent.forward;
            moveComponent.forward.Normalize();
            moveComponent.commit();
        }
    }
}
