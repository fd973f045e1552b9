/*
 * Moves an AI entity a short random distance in a direction relative to its facing, for a 3–4
 * second patrol. onEnter tries the angle list in turn, keeps the first candidate that lies in the
 * safe area and has a complete NavMesh path, and starts movement. onExecute counts patrolTime down
 * and succeeds when it expires or movement stops. On Success, onExit clears the path and may set a
 * random wait time for the behaviour that follows.
 */
using UnityEngine.AI;
using System.Collections.Generic;
using UnityEngine;

public class NOD_Patrol : BTActionLeaf {
    private List<int> PatrolAngle;

    public NOD_Patrol(string name) : base(name) {
        List<int> angles = new List<int>();
        angles.Add(0);
        angles.Add(30);
        angles.Add(-30);
        angles.Add(60);
        angles.Add(-60);
        angles.Add(90);
        angles.Add(-90);
        angles.Add(120);
        angles.Add(-120);
        angles.Add(150);
        angles.Add(-150);
        angles.Add(180);

        this.PatrolAngle = angles;
    }

    protected override void onEnter(BTWorkData wData) {
        AIEntityWorkingData context = wData.As<AIEntityWorkingData>();
        MoveComponent moveComponent = context.player.GetComponent<MoveComponent>();
        Vector3 destination = Vector3.zero;
        // Candidate directions are tried in the order PatrolAngle has after Utils.randomList is
        // applied to it.
        Utils.randomList(PatrolAngle);
        for (int i = 0; i < PatrolAngle.Count; i++) {
            // Rotates the current facing about the vertical axis: 0 keeps straight ahead, 90 turns
            // to the right. A distance roll of 10 then places the candidate 10 units along that
            // direction.
            Vector3 direction = Quaternion.AngleAxis(PatrolAngle[i], Vector3.up) * moveComponent.forward;
            destination = moveComponent.pos + direction * Utils.CountRoundRandom(8.0f, 15.0f);
            // Candidates outside the safe area are skipped without pathing. If every candidate is
            // skipped, moveComponent.path keeps the corners it already held, and those are what
            // gets committed below.
            if (context.battleData.entityComponent.isInSafeArea(destination)) {
                NavMesh.CalculatePath(moveComponent.pos, destination, NavMesh.AllAreas, moveComponent.path);
                if (moveComponent.path.status == NavMeshPathStatus.PathComplete) {
                    break;
                }
            }
        }

        if (moveComponent.path.corners.Length != 0) {
            moveComponent.nextPathIndex = 0;
            moveComponent.commit();
            RoleStatusComponent statusComponent = context.player.GetComponent<RoleStatusComponent>();
            statusComponent.isMove = 1;
            statusComponent.commit();
        }

        context.patrolTime = Utils.CountRoundRandom(3.0f, 4.0f);
    }

    protected override int onExecute(BTWorkData wData) {
        AIEntityWorkingData context = wData.As<AIEntityWorkingData>();
        RoleStatusComponent roleStatus = context.player.GetComponent<RoleStatusComponent>();
        // A stopped entity ends the patrol at once, which also happens when onEnter found no path
        // to commit.
        if (roleStatus.isMove == 0) {
            return BTNodeExecutionStatus.Success;
        }
        context.SearchCd -= Time.deltaTime;
        context.patrolTime -= Time.deltaTime;
        context.skillTime -= Time.deltaTime;
        context.skillTime = 0;
        context.attackingTime -= Time.deltaTime;
        context.attackingTime = 0;
        // patrolTime starts at 3–4 seconds, so the patrol ends on time even if the path is not
        // finished. skillTime and attackingTime are forced to 0 on each tick, as in the escape
        // node.
        if (context.patrolTime <= 0) {
            return BTNodeExecutionStatus.Success;
        }

        return BTNodeExecutionStatus.Running;
    }

    protected override void onExit(BTWorkData wData, int runningStatus) {
        if (runningStatus == BTNodeExecutionStatus.Success) {
            AIEntityWorkingData context = wData.As<AIEntityWorkingData>();
            MoveComponent mc = context.player.GetComponent<MoveComponent>();
            mc.path.ClearCorners();
            mc.nextPathIndex = 0;
            // A wait of up to PatrolWaitTime is set only while MustFightCount is below the map's
            // enemy count; otherwise waitTime keeps its earlier value.
            if (context.player.aIConfig.MustFightCount < context.battleData.mapInfo.enemyCount) {
                context.waitTime = Utils.CountRoundRandom(0.0f, context.player.aIConfig.PatrolWaitTime);
            }
        }
    }
}
