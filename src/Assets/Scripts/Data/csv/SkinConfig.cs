/*
 * Serializable skin definition: display strings, WeaponType, quality, PartId, Fragment and
 * NeedLevel values, BPFactor, a Way code with WayDesc text, and skill IDs with their levels.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class SkinConfig
{
    public int ID;

    public string Name;

    public string Icon;

    public string Res;

    public string Desc;

    public WeaponType Type;

    public string WayDesc;

    public int Quality;

    public int PartId;

    public int Fragment;

    public int NeedLevel;

    public int BPFactor;

    public List<int> Skills;

    public List<int> SkillLevels;

    public int Way;
}
