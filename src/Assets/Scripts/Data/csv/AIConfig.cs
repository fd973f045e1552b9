/*
 * Serializable tuning record for one AI setup, keyed by Id. It holds timing and combo lists, four
 * paired skill search and attack ranges, chase, patrol, search and escape values, and lists of
 * heroes, weapons, gear and skills with their levels. GetMaxSearchRange is its only logic.
 */
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class AIConfig
{
    public int Id;

    public List<int> Dan;

    public List<float> AttackTime;

    public List<float> ComboRate;

    public float ChaseTime;

    public float PatrolWaitTime;

    public float SkillSearchRange_1;

    public float SkillAttackRange_1;

    public float SkillSearchRange_2;

    public float SkillAttackRange_2;

    public float SkillSearchRange_3;

    public float SkillAttackRange_3;

    public float SkillSearchRange_4;

    public float SkillAttackRange_4;

    public List<float> SkillTime;

    public float ChangeTarget;

    public float AIFightRate;

    public float FightPlayerRate;

    public float SearchCd;

    public int EatBuffFirst;

    public float EscapeHp;

    public int MustFightCount;

    public List<int> UseHeros;

    public List<int> WeaponList;

    public float WeaponSkinRate;

    public List<int> GearList;

    public int GearCount;

    public List<int> GearQuality;

    public List<int> GearLevel;

    public List<int> Skills;

    public List<int> SkillLevels;

    /// <summary>
    /// Takes the largest of the four search ranges by nesting Math.Max; for example, ranges 3, 8, 5
    /// and 2 give 8.
    /// </summary>
    public float GetMaxSearchRange()
    {
        return Math.Max(Math.Max(Math.Max(SkillSearchRange_1, SkillSearchRange_2), SkillSearchRange_3), SkillSearchRange_4);
    }
}
