/*
 * Reports whether the player's current order uses exactly its slot 2 skill, compared by reference.
 * When there is no order, it also resets attackingTime and isAttacking.
 */
using UnityEngine;

public class CON_Skill_2_IsUsing : BTPrecondition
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
        var skill = data.player.GetComponent<SkillComponent>().getSkillByIndex(2);
        return order != null && order.skill == skill;
    }
}
