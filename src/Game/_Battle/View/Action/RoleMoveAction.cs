/*
 * Moves a role each frame along a NavMesh path and along its forward vector. When the role comes
 * within one unit of the current path corner, it advances to the next corner and points
 * rotateDirection at it, which RoleRotateAction then turns the role toward. After the last corner
 * the path is cleared and isMove drops to 0. Each step is snapped to the NavMesh. In boss battles,
 * the player is kept from stepping deeper into the boss.
 */
using UnityEngine;
using UnityEngine.AI;

public class RoleMoveAction : BaseAction
{
    private BaseEntity target;
    private MoveComponent moveComponent;
    private AttributeComponent attributeComponent;
    private HeroModelComponent modelComponent;
    private RoleStatusComponent roleStatusComponent;
    private BattleData battleData;

    public RoleMoveAction(BaseEntity entity, BattleData battleData) {
        target = entity;
        moveComponent = target.GetComponent<MoveComponent>();
        attributeComponent = target.GetComponent<AttributeComponent>();
        modelComponent = target.GetComponent<HeroModelComponent>();
        roleStatusComponent = target.GetComponent<RoleStatusComponent>();
        this.battleData = battleData;
    }

    public override void frameUpdate(float delta)
    {
        // Roles that cannot move skip both path following and stepping.
        if (!target.GetComponent<RoleStatusComponent>().isCanMove())
        {
            return;
        }

        //根据路径点判断是否需要移动到下一个目标点
        if (moveComponent.path.status == NavMeshPathStatus.PathComplete  
            && Vector3.SqrMagnitude(moveComponent.path.corners[moveComponent.nextPathIndex] - moveComponent.pos) <= 1)
        {
            // A squared distance of at most 1 means the role is within one unit of the corner.
            moveComponent.nextPathIndex++;
            if (moveComponent.nextPathIndex >= moveComponent.path.corners.Length)
            {
                // Finishing the path resets the index to 0 and stops movement.
                moveComponent.path.ClearCorners();
                moveComponent.nextPathIndex = 0;
                moveComponent.commit();
                roleStatusComponent.isMove = 0;
                roleStatusComponent.commit();
            }
            else
            {
                moveComponent.rotateDirection = moveComponent.path.corners[moveComponent.nextPathIndex] - moveComponent.pos;
                // Zeroing y before normalising keeps the turn horizontal.
                moveComponent.rotateDirection.y = 0;
                moveComponent.rotateDirection.Normalize();
                moveComponent.commit();
            }

        }

        // A negative skillRate is treated as 0, which holds the role in place.
        float skillRate = moveComponent.skillRate < 0 ? 0 : moveComponent.skillRate;
        // For example, a forward of length 1, isMove 1, moveSpeedValue 4.5, skillRate 1 and a
        // 0.02-second frame give a 0.09-unit step. An isMove of 0 gives no step.
        Vector3 moveVector = moveComponent.forward * roleStatusComponent.isMove * Time.deltaTime * attributeComponent.moveSpeedValue * skillRate;
        // If no NavMesh point lies within 0.1 of the step's end, the role stays put this frame;
        // otherwise it snaps to the sampled point.
        if (NavMesh.SamplePosition(moveComponent.pos + moveVector, out NavMeshHit hit, 0.1f, NavMesh.AllAreas))
        {
            if (battleData.battleType == BattleType.Boss
                && battleData.IsNotBoss(target)
                && battleData.IsPlayer(target as BattleEntity))
            {
                MoveComponent bossMoveComponet = battleData.bossInfo.GetComponent<MoveComponent>();
                float radius = bossMoveComponet.r + moveComponent.r;
                // The step is refused only if it lands inside the combined radii and closer to the
                // boss than the current position, so the player can still move away.
                if (Vector3.SqrMagnitude(bossMoveComponet.pos - hit.position) < radius * radius
                    &&  Vector3.SqrMagnitude(bossMoveComponet.pos - hit.position) < Vector3.SqrMagnitude(bossMoveComponet.pos - moveComponent.pos))
                {
                    if (battleData.IsNotPlayer(target as BattleEntity))
                    {
                        roleStatusComponent.isMove = 0;
                        roleStatusComponent.commit();
                    }      
                    return;
                }
            }
            moveComponent.pos = hit.position;
            moveComponent.commit();
        }
    }
}
