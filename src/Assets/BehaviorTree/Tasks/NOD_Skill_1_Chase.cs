/*
 * Chases a target and attacks it with the skill at index 1, optionally as a multi-step combo.
 * onEnter gets a target through GetTarget and starts a NavMesh path when the target is beyond
 * SkillSearchRange_1. onExecute repaths while the target is outside SkillAttackRange_1, stops and
 * casts when inside it, then waits out attackingTime. The node succeeds when the target is missing
 * or dead, ChaseTime is spent, the entity cannot move, AIFightRate declines, or a ChangeTarget
 * roll fires after an attack. On Success, onExit clears the target and movement state in the
 * shared context.
 */
using UnityEngine.AI;
using UnityEngine;

public class NOD_Skill_1_Chase : ChaseBase {

    public NOD_Skill_1_Chase(string name) : base(name) {
    }
    protected override void onEnter(BTWorkData wData) {
        AIEntityWorkingData context = wData.As<AIEntityWorkingData>();

        GetTarget(context);

        if (context.target != null) {
            Vector3 targetPos = context.target.GetComponent<MoveComponent>().pos;
            Vector3 selfPos = context.player.GetComponent<MoveComponent>().pos;
            // Squared distances avoid a square root. With a range of 6 the threshold is 36, so a
            // target 5 away (25) is close enough that no path is planned on entry.
            if ((targetPos - selfPos).sqrMagnitude > context.player.aIConfig.SkillSearchRange_1 * context.player.aIConfig.SkillSearchRange_1) {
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

    protected override int onExecute(BTWorkData wData) {
        AIEntityWorkingData context = wData.As<AIEntityWorkingData>();
        // A null target, for example when GetTarget found none, ends the node on its first tick.
        if (context.target == null) {
            return BTNodeExecutionStatus.Success;
        }

        RoleStatusComponent roleStatus = context.player.GetComponent<RoleStatusComponent>();
        // chaseTime carries over between ticks and is reset only in onExit on Success, so
        // ChaseTime limits the whole engagement.
        if (context.chaseTime >= context.player.aIConfig.ChaseTime) {
            return BTNodeExecutionStatus.Success;
        }
        if (context.target.GetComponent<CurrentAttributeComponent>().IsDead) {
            return BTNodeExecutionStatus.Success;
        }

        MoveComponent selfMove = context.player.GetComponent<MoveComponent>();
        MoveComponent targetMove = context.target.GetComponent<MoveComponent>();

        // While an attack is running, the entity still repaths whenever the target is beyond
        // SkillAttackRange_1, so it follows the target between casts.
        if (context.isAttacking) {
            context.attackingTime -= Time.deltaTime;
            if ((targetMove.pos - selfMove.pos).sqrMagnitude > context.player.aIConfig.SkillAttackRange_1 * context.player.aIConfig.SkillAttackRange_1) {
                NavMesh.CalculatePath(selfMove.pos, targetMove.pos, NavMesh.AllAreas, selfMove.path);
                if (selfMove.path.corners.Length != 0) {
                    selfMove.nextPathIndex = 0;
                    selfMove.commit();
                    roleStatus.isMove = 1;
                    roleStatus.commit();
                }
            }
            if (context.attackingTime <= 0) {
                context.isAttacking = false;
                // Once the attack window ends, ChangeTarget acts as a percent chance. With
                // ChangeTarget 30, a roll below 30 gives SearchCd a random value up to the
                // configured SearchCd and ends the node; otherwise the next tick may attack again.
                if (Utils.CountRoundRandom(0, 100.0f) < context.player.aIConfig.ChangeTarget) {
                    context.SearchCd = Utils.CountRoundRandom(0.0f, context.player.aIConfig.SearchCd);
                    return BTNodeExecutionStatus.Success;
                }
            }
            return BTNodeExecutionStatus.Running;
        }
        if (roleStatus.isCanMove() == false) {
            return BTNodeExecutionStatus.Success;
        }
        // chaseTime grows on every tick that reaches this point, whether approaching or casting,
        // but not on ticks spent waiting out an attack.
        context.chaseTime += Time.deltaTime;
        SkillInfo skill = context.player.GetComponent<SkillComponent>().getSkillByIndex(1);
        if ((targetMove.pos - selfMove.pos).sqrMagnitude < context.player.aIConfig.SkillAttackRange_1 * context.player.aIConfig.SkillAttackRange_1) {            
            if (AIFightRate(context) == false) {
                return BTNodeExecutionStatus.Success;
            }
            // The entity is stopped and its path cleared before casting, so it stands still for
            // the attack.
            roleStatus.isMove = 0;
            roleStatus.commit();
            context.player.GetComponent<MoveComponent>().nextPathIndex = 0;
            context.player.GetComponent<MoveComponent>().path.ClearCorners();
            context.player.GetComponent<MoveComponent>().commit();
            int comboTime = 1;
            // Example with ComboRate [60, 30]: picking 30 (index 1) gives comboTime 3, kept only
            // if the 0–100 roll is at most 30; otherwise a single hit. IndexOf returns the first
            // match, so duplicate rates share the lower combo count.
            if (context.player.aIConfig.ComboRate.Count > 0) {
                float rate = Utils.GetRandomInList(context.player.aIConfig.ComboRate);
                comboTime = context.player.aIConfig.ComboRate.IndexOf(rate) + 2;
                if (Utils.CountRoundRandom(0.0f, 100.0f) > rate) {
                    comboTime = 1;
                }
            }
            context.attackingTime = 0;
            for(int i = 0; i < comboTime; i++) {
                // Steps after the first follow NextStepId from the previous step's config. Once a
                // lookup returns null, the remaining iterations cast nothing.
                if (i > 0 && skill != null) {
                    skill = context.player.GetComponent<SkillComponent>().GetSkillById(skill.skillConfig.NextStepId);
                }
                if (skill != null) {
                    UseSkill(context, context.player, context.target, skill);
                }
            }
            float attackSpeed = context.player.GetComponent<AttributeComponent>().attackSpeedValue;
            // attackingTime is zeroed before the casts, so only what the UseSkill calls leave in
            // it gets scaled. For example, 1.2 with attackSpeedValue 1.5 gives 0.8; with deltaTime
            // 0.02 and comboTime 2, one frame per step is then taken off, giving 0.76.
            context.attackingTime = context.attackingTime / attackSpeed - Time.deltaTime * comboTime;
            context.isAttacking = true;
        } else {
            NavMesh.CalculatePath(selfMove.pos, targetMove.pos, NavMesh.AllAreas, selfMove.path);
            if (selfMove.path.corners.Length != 0) {
                selfMove.nextPathIndex = 0;
                selfMove.commit();
                roleStatus.isMove = 1;
                roleStatus.commit();
            }
        }


        return BTNodeExecutionStatus.Running;
    }

    protected override void onExit(BTWorkData wData, int runningStatus) {
        // Only on Success are the chase timer, attack flag, target and path reset and the entity
        // marked as not moving. Other exits keep them for a later resume.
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
