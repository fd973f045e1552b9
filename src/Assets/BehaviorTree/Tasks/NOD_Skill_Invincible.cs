/*
 * Casts the AINoDamage skill once on entry, using the target already in the working data, and then
 * succeeds on the first tick.
 */
using UnityEngine.AI;
using UnityEngine;

public class NOD_Skill_Invincible : ChaseBase {

    public NOD_Skill_Invincible(string name) : base(name) {
    }
    protected override void onEnter(BTWorkData wData) {
        AIEntityWorkingData context = wData.As<AIEntityWorkingData>();
        // The skill is fetched by config id rather than slot index. attackingTime is zeroed after
        // the cast so no attack wait carries over to the next node.
        SkillInfo skill = context.player.GetComponent<SkillComponent>().GetSkillByConfigId(SkillId.AINoDamage);
        UseSkill(context, context.player, context.target, skill);
        context.attackingTime = 0;
    }

    protected override int onExecute(BTWorkData wData) {
        return BTNodeExecutionStatus.Success;
    }

    protected override void onExit(BTWorkData wData, int runningStatus) {
    }
}
