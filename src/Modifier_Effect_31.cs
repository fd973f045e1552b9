/// <summary>
/// Lengthens the cooldown of chosen skills on the target. Both the skill path and the buff path
/// call ExecuteToTarget, which checks the target and then applies the change. For each configured
/// skill the target has, it adds an amount derived by GetFinalValue from that skill's configured CD
/// and commits. No RemoveBuff override is shown, so this class itself never takes the added time
/// back.
/// </summary>
public class Modifier_Effect_31 : BaseEffect
{

    public override void ExecuteSkill(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        ExecuteToTarget(source,target,skill,effect);
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target,  SkillInfo skill,  EffectConfig effect)
    {
        ExecuteToTarget(source,target,skill,effect);
    }

    private void ExecuteToTarget(BaseEntity source,BaseEntity target,SkillInfo skill, EffectConfig effect)
    {
        if(!ValidTarget(source,target,effect))
        {
            return;
        }
        // Targets other than a BattleEntity are skipped without any change.
        if(target is BattleEntity)
        {
            var skillComp = target.GetComponent<SkillComponent>();
            // An empty TargetSkills list changes nothing.
            for(int i = 0;i<effect.TargetSkills.Count;++i)
            {
                var skillInfo = skillComp.GetSkillByConfigId(effect.TargetSkills[i]);
                // Ids for skills the target does not have are skipped, and the loop continues with
                // the next id.
                if(skillInfo != null)
                {
                    //技能CD增加
                    var value = GetFinalValue(skillInfo.skillConfig.CD,effect,skill.level);
                    skillInfo.CDAdd(value);
                    skillInfo.commit();
                }
            }
        }
    }
}
