// SkillConfig.Index: 1 is the normal attack, 2..4 the career skills.
public enum SkillIndex
{
    skillIndex_1 = 1,
    skillIndex_2 = 2,
    skillIndex_3 = 3,
    skillIndex_4 = 4
}
