/*
 * Chases a target and casts the skill at index 4 once it is within SkillAttackRange_4. onEnter
 * gets a target through GetTarget and plans a path if the target is beyond SkillSearchRange_4.
 * onExecute waits out an attack in progress, then requires isCanMove, and either asks AIFightRate
 * and casts in range or repaths out of range. It succeeds on a missing or dead target, an
 * exhausted ChaseTime, a blocked move, a declined AIFightRate, or a ChangeTarget roll after an
 * attack. On Success, onExit clears the chase state shared through the working data.
 */
using UnityEngine.AI;
using UnityEngine;

public class NOD_Skill_4_Chase : ChaseBase {

    public NOD_Skill_4_Chase(string name) : base(name) {
    }
    protected override void onEnter(BTWorkData wData) {
        AIEntityWorkingData context = wData.As<AIEntityWorkingData>();

        GetTarget(context);

        if (context.target != null) {
            Vector3 targetPos = context.target.GetComponent<MoveComponent>().pos;
            Vector3 selfPos = context.player.GetComponent<MoveComponent>().pos;
            // Squared distances are compared: SkillSearchRange_4 of 7 gives a threshold of 49, so
            // only a target more than 7 units away gets a path on entry.
            if ((targetPos - selfPos).sqrMagnitude > context.player.aIConfig.SkillSearchRange_4 * context.player.aIConfig.SkillSearchRange_4) {
                if (context.target != null) {
                    MoveComponent selfMove = context.player.GetComponent<MoveComponent>();
                    MoveComponent targetMove = context.target.GetComponent<MoveComponent>();
                    NavMesh.CalculatePath(selfMove.pos, targetMove.pos, NavMesh.AllAreas, selfMove.path);
                    if (selfMove.path.corners.Length != 0) {
                        selfMove.nextPathIndex = 0;
                        selfMove.commit();
                        context.player.GetComponent<RoleStatusComponent>().isMove = 1;
                        context.player.GetComponent<RoleStatusComponent>().commit();
                    }
                }
            }
        } 
    }

    protected override int onExecute(BTWorkData wData) {
        AIEntityWorkingData context = wData.As<AIEntityWorkingData>();
        if (context.target == null) {
            return BTNodeExecutionStatus.Success;
        }

        RoleStatusComponent roleStatus = context.player.GetComponent<RoleStatusComponent>();
        if (context.chaseTime >= context.player.aIConfig.ChaseTime) {
            return BTNodeExecutionStatus.Success;
        }
        if (context.target.GetComponent<CurrentAttributeComponent>().IsDead) {
            return BTNodeExecutionStatus.Success;
        }

        // During an attack the node neither moves nor repaths; it only counts attackingTime down
        // and, when it reaches 0, may end through the ChangeTarget roll.
        if (context.isAttacking) {
            context.attackingTime -= Time.deltaTime;
            if (context.attackingTime <= 0) {
                context.isAttacking = false;
                if (Utils.CountRoundRandom(0, 100.0f) < context.player.aIConfig.ChangeTarget) {
                    context.SearchCd = Utils.CountRoundRandom(0.0f, context.player.aIConfig.SearchCd);
                    return BTNodeExecutionStatus.Success;
                }
            }
            return BTNodeExecutionStatus.Running;
        }
        // A blocked entity ends the node before the range test, whether the target is near or far.
        if (roleStatus.isCanMove() == false) {
            return BTNodeExecutionStatus.Success;
        }

        MoveComponent selfMove = context.player.GetComponent<MoveComponent>();
        MoveComponent targetMove = context.target.GetComponent<MoveComponent>();
        SkillInfo skill = context.player.GetComponent<SkillComponent>().getSkillByIndex(4);
        if ((targetMove.pos - selfMove.pos).sqrMagnitude < context.player.aIConfig.SkillAttackRange_4 * context.player.aIConfig.SkillAttackRange_4) {
            // AIFightRate is asked only when the target is in range, so approaching never ends
            // through it.
            if (AIFightRate(context) == false) {
                return BTNodeExecutionStatus.Success;
            }
            roleStatus.isMove = 0;
            roleStatus.commit();
            context.player.GetComponent<MoveComponent>().nextPathIndex = 0;
            context.player.GetComponent<MoveComponent>().path.ClearCorners();
            context.player.GetComponent<MoveComponent>().commit();
            UseSkill(context, context.player, context.target, skill);
            // One frame is taken off attackingTime right after the cast, shortening the wait set
            // up by the cast by the current frame.
            context.attackingTime -= Time.deltaTime;
            context.isAttacking = true;
        } else {
            // chaseTime grows only while approaching, so ChaseTime bounds approach time and not
            // time spent attacking.
            context.chaseTime += Time.deltaTime;
            NavMesh.CalculatePath(selfMove.pos, targetMove.pos, NavMesh.AllAreas, selfMove.path);
            if (selfMove.path.corners.Length != 0) {
                selfMove.nextPathIndex = 0;
                selfMove.commit();
                context.player.GetComponent<RoleStatusComponent>().isMove = 1;
                context.player.GetComponent<RoleStatusComponent>().commit();
            }
        }
        return BTNodeExecutionStatus.Running;
    }

    protected override void onExit(BTWorkData wData, int runningStatus) {
        // On Success the target, timers, attack flag and path are cleared and movement is stopped;
        // other exit statuses keep them.
        if (runningStatus == BTNodeExecutionStatus.Success) {
            AIEntityWorkingData context = wData.As<AIEntityWorkingData>();
            context.chaseTime = 0;
            context.isAttacking = false;
            context.target = null;
            MoveComponent selfMove = context.player.GetComponent<MoveComponent>();
            selfMove.path.ClearCorners();
            selfMove.nextPathIndex = 0;
            context.player.GetComponent<RoleStatusComponent>().isMove = 0;
            context.player.GetComponent<RoleStatusComponent>().commit();      
        }
    }
}
