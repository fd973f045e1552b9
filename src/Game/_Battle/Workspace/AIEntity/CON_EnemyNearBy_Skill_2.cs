/// <summary>
/// 最近的目标在技能2的搜索范围内
/// </summary>
public class CON_EnemyNearBy_Skill_2 : CON_EnemyNearBy
{
    protected override float GetSearchRange(AIConfig aIConfig)
    {
        // Uses only skill 2's search range instead of the maximum across all skills.
        return aIConfig.SkillSearchRange_2;
    }
}
