/*
 * Runs an escape move for an AI-controlled entity. onEnter picks a random reachable point in the
 * safe area, plans a NavMesh path into the entity's MoveComponent, flags the entity as moving and
 * sets a 5–10 second escape timer. Each onExecute tick counts that timer down and finishes when it
 * runs out or the entity stops moving. On Success, onExit clears the path and the target stored in
 * the shared working data.
 */
using UnityEngine.AI;
using System.Collections.Generic;
using UnityEngine;

public class NOD_Escape : BTActionLeaf {
    private List<int> EscapeAngle;

    public NOD_Escape(string name) : base(name) {
        List<int> angles = new List<int>();
        angles.Add(0);
        angles.Add(30);
        angles.Add(-30);
        angles.Add(60);
        angles.Add(-60);
        angles.Add(90);
        angles.Add(-90);
        this.EscapeAngle = angles;   
    }

    protected override void onEnter(BTWorkData wData) {
        AIEntityWorkingData context = wData.As<AIEntityWorkingData>();
        context.target = context.battleData.entityComponent.GetClosestEntity(context.player, (BaseEntity target) => target is BattleEntity);
        MoveComponent moveComponent = context.player.GetComponent<MoveComponent>();
        Vector3 destination = Vector3.zero;
        // Tries up to 20 random points and stops at the first that yields a complete path. If none
        // succeeds, the path from the last try stays in moveComponent.path, so a partial path can
        // still be followed.
        for (int i = 0; i < 20; i++) {
            destination = Utils.GetRandomPointInRange(Vector3.zero, context.battleData.entityComponent.safeAreaEntity.minRadius - 5, context.battleData.entityComponent.safeAreaEntity.radius);
            NavMesh.CalculatePath(moveComponent.pos, destination, NavMesh.AllAreas, moveComponent.path);
            if (moveComponent.path.status == NavMeshPathStatus.PathComplete) {
                break;
            }
        }
        // Movement is committed only when the planner produced corners. With an empty path isMove
        // keeps its previous value, and if that is 0 onExecute ends the node on its first tick.
        if (moveComponent.path.corners.Length != 0) {
            moveComponent.nextPathIndex = 0;
            moveComponent.commit();
            RoleStatusComponent statusComponent = context.player.GetComponent<RoleStatusComponent>();
            statusComponent.isMove = 1;
            statusComponent.commit();            
        }
        context.escapeTime = Utils.CountRoundRandom(5.0f, 10.0f);
    }

    protected override int onExecute(BTWorkData wData) {
        AIEntityWorkingData context = wData.As<AIEntityWorkingData>();
        RoleStatusComponent roleStatus = context.player.GetComponent<RoleStatusComponent>();
        // isMove reads 0 once the entity is no longer moving, which ends the escape early even if
        // escapeTime remains.
        if (roleStatus.isMove == 0) {
            return BTNodeExecutionStatus.Success;
        }

        context.escapeTime -= Time.deltaTime;
        context.SearchCd -= Time.deltaTime;
        // skillTime and attackingTime are decremented and then set to 0, so both are held at zero
        // on every tick of the escape.
        context.skillTime -= Time.deltaTime;
        context.skillTime = 0;
        context.attackingTime -= Time.deltaTime;
        context.attackingTime = 0;
        if (context.escapeTime < 0) {
            return BTNodeExecutionStatus.Success;
        }
        return BTNodeExecutionStatus.Running;
    }

    protected override void onExit(BTWorkData wData, int runningStatus) {
        // Cleanup runs only on Success; any other exit status leaves the path, path index and
        // target as they were.
        if (runningStatus == BTNodeExecutionStatus.Success) {
            AIEntityWorkingData context = wData.As<AIEntityWorkingData>();
            MoveComponent mc = context.player.GetComponent<MoveComponent>();
            mc.nextPathIndex = 0;
            mc.path.ClearCorners();
            context.target = null;
        }
    }
}
