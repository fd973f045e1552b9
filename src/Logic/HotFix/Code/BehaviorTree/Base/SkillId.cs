// Skill config ids of the skills that NOD_Skill_Cure and NOD_Skill_Invincible cast.
public static class SkillId
{
    /// <summary>
    /// Both values are skill config ids, so they must change with the skill table.
    /// </summary>
    public const int cure = 17;
    public const int AINoDamage = 11;
}
