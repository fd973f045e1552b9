/*
 * Reports whether the player's current order uses a normal-type skill. When there is no order, it
 * also resets attackingTime and isAttacking.
 */
using UnityEngine;

public class CON_Skill_1_IsUsing : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData data = wData.As<AIEntityWorkingData>();
        var order = data.player.GetCurrentOrder();
        if (order == null)
        {
            data.attackingTime = 0;
            data.isAttacking = false;
        }
        return order != null && order.skill.skillConfig.SkillType == SkillType.normal;
    }
}
