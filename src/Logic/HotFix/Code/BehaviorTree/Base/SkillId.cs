// Skill config ids, the same as the literals in NOD_Skill_Cure (17) and NOD_Skill_Invincible (11).
public static class SkillId
{
    public const int cure = 17;
    public const int AINoDamage = 11;
}
