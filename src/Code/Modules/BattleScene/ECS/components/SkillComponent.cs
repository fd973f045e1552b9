/*
 * Holds an entity's skills and offers lookups by config id, slot index, type and cast kind.
 * Adding, removing and levelling a skill call changeProperty only for ACTIVE skills, so passive
 * skills change without an event. frameUpdate forwards the delta to every skill.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SkillComponent : IData,IComp,UpdateAble
{
    public const string ADD_SKILL = "add-skill";
    public const string REMOVE_SKILL = "remove-skill";
    public const string SKILL_LEVEL_UP = "skill_level_up";
    public const string SET_SELECT_SKILL = "set-select-skill";

    public List<SkillInfo> skills = new List<SkillInfo>();

    public SkillInfo GetNormalSkill()
    {
        // Returns the first normal skill. If there is none, indexing the empty result throws
        // ArgumentOutOfRangeException.
        return skills.FindAll((skill) => {
            return skill.skillConfig.SkillType == SkillType.normal;
        })[0];
    }

    public List<SkillInfo> GetCareerSkills() {
        return skills.FindAll((skill) =>
        {
            return skill.skillConfig.SkillType != SkillType.normal && skill.skillConfig.CastType == CastType.ACTIVE;
        });
    }

    public SkillInfo GetFirstCommonCastSkill() {
        // Returns the first skill in list order with a positive Weight and ACTIVE cast type, or
        // null if there is none.
        for (int i = 0; i < skills.Count; i++)
        {
            if(skills[i].skillConfig.Weight>0 && skills[i].skillConfig.CastType == CastType.ACTIVE)
            {
                return skills[i];
            }
        }
        return null;
    }

    public SkillInfo GetFirstLockedCareerCastSkill() {
        // Checks slot indexes 2, 3 and 4 in that order and returns the first skill at level 0.
        // Each of those slots must exist, because the result is used without a null check.
        for (int i = 0; i < 3; i++)
        {
            SkillInfo skill = getSkillByIndex(i + 2);
            if (skill.level == 0)
            {
                return skill;
            }
        }
        return null;
    }

    public SkillInfo GetSkillById(int skillId)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            if(skills[i].skillConfig.ID == skillId)
            {
                return skills[i];
            }
        }
        return null;
    }

    public SkillInfo GetSkillByConfigId(int skillId) {
        // Matches on skillConfig.ID, the same as GetSkillById.
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].skillConfig.ID == skillId)
            {
                return skills[i];
            }
        }
        return null;
    }

    public SkillInfo getSkillByIndex(int index)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].skillConfig.Index == index)
            {
                return skills[i];
            }
        }
        return null;
    }

    internal void setSelectSkills(List<SkillInfo> selectSkills)
    {
        // Only sends the list with SET_SELECT_SKILL; nothing is stored here.
        changeProperty(SET_SELECT_SKILL, selectSkills);
    }

    public void AddSkill(SkillInfo skill) {
        skills.Add(skill);
        if (skill.skillConfig.CastType == CastType.ACTIVE)
        {
            changeProperty(ADD_SKILL, skill);
        }
    }

    internal void removeSkill(SkillInfo skill)
    {
        skills.Remove(skill);
        if (skill.skillConfig.CastType == CastType.ACTIVE)
        {
            changeProperty(REMOVE_SKILL, skill);
        }
    }

    public void AddSkillLevel(int skillId)
    {
        // The skill must exist, and each call raises its level by exactly one.
        SkillInfo skill = GetSkillById(skillId);
        skill.level += 1;
        if (skill.skillConfig.CastType == CastType.ACTIVE)
        {
            changeProperty(SKILL_LEVEL_UP, skill);
        }
    }

    public void frameUpdate(float delta)
    {
        // foreach throws if skills is added to or removed from during a skill's update.
        foreach (var skill in skills)
        {
            skill.frameUpdate(delta);   
        }
    }

    public void secondUpdate()
    {
    }
}
