/*
 * A skill order that does all its work in one frameUpdate: it plays the follow effect if one is
 * configured, applies the skill to the caster, and marks itself complete.
 */
using UnityEngine;

public class InstantOrder : SkillOrder
{
    public InstantOrder(BattleData battleData,BattleEntity entity) : base(battleData,entity)
    {

    }

    public override void frameUpdate(float delta)   
    {
        execute();
        complete();
    }

    public override void execute()
    {
        if (skill.skillConfig.CastFX != "null")
        {
            source.PlayerSkillFollowFx(skill.skillConfig.CastFX, skill.skillConfig.FXTime, skill);
            source.commit();
        }
        hit(0);
    }

    /// <summary>
    /// Only the Self indicate type does anything here; for any other type, no skill is executed.
    /// </summary>
    protected void hit(int hitIndex)
    {
        IndicateType indicateType = skill.skillConfig.Indicate;

        if (indicateType == IndicateType.Self)
        {
            SkillExecutor.ExecuteSkill(source, source, skill, hitIndex);
        }
    }

    protected override void complete()
    {
        isComplete = true;
    }

}
