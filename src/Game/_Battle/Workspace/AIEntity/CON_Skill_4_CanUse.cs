/*
 * True when the player can cast its slot 4 skill and the shared skillTime cooldown is zero or
 * below.
 */
using UnityEngine;

public class CON_Skill_4_CanUse : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData data = wData.As<AIEntityWorkingData>();
        SkillInfo skillInfo = data.player.GetComponent<SkillComponent>().getSkillByIndex(4);
        return data.player.IsCanCast(skillInfo)
            && data.skillTime <= 0;
    }
}
