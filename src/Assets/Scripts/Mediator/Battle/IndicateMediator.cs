/*
 * Turns the local player's show-indicate event into a skill use. The handler sets the skill's
 * target from the player's movement and battle state and tries the skill. When a moment or cast
 * skill succeeds, it bumps that skill's use count in battleData and sends a daily task update of
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndicateMediator : BaseMediator
{
    public Button btn;
    BattleData battleData;
    IndicateComponent indicateComponent;
    MoveComponent moveComponent;
    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        // Both components are read from battleData.playerInfo once at init, so the mediator
        // follows the player present at that time.
        indicateComponent = battleData.playerInfo.GetComponent<IndicateComponent>();
        moveComponent = battleData.playerInfo.GetComponent<MoveComponent>();
        indicateComponent.regist("show-indicate", OnShowIndicate);

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
       

        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        indicateComponent.unregist("show-indicate", OnShowIndicate);
        return base.DoStop();
    }
    void OnShowIndicate(object[] obj)
    {
        SkillInfo skillInfo = obj[0] as SkillInfo;
        SkillUtils.SetSkillTarget(skillInfo, moveComponent, battleData, battleData.playerInfo);

        if (SkillUtils.UseSkill(skillInfo, battleData.playerInfo))
        {
            if (skillInfo.skillConfig.SkillType == SkillType.moment||skillInfo.skillConfig.SkillType== SkillType.cast)
            {
                // The first use of a skill id adds it with count 1, and later uses increment it;
                // three uses leave 3.
                if (battleData.skillUserCount.ContainsKey(skillInfo.id))
                {
                    battleData.skillUserCount[skillInfo.id]++;
                }
                else
                {
                    battleData.skillUserCount.Add(skillInfo.id, 1);
                }
                new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Use_Skill_Count, 0, 1);
            }
        }
    }
}
