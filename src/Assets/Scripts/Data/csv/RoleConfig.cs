/*
 * Serializable role definition: display strings, CareerType, an unlock condition list with a
 * value, Vedio and Diamond ints, quality, BPFactor, and skill IDs with their levels.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RoleConfig
{
    public int ID;

    public string Name;

    public string Desc;

    public string Res;

    public string Icon;

    public CareerType Career;

    public List<int> UnlockCondition;

    public int ConditionValue;

    public int Vedio;

    public int Diamond;

    public int Quality;

    public int BPFactor;

    public List<int> Skills;

    public List<int> SkillLevels;

    public float r;
}
