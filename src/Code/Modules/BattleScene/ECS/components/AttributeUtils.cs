/*
 * Rebuilds an entity's attributes from its passive skills. Refresh first resets every skillValue
 * to a fresh AttributeComponent's default, matched by index. It then runs each effect of every
 * passive skill with level above 0 through SkillExecutor, and finally commits each attribute.
 * RefreshAllAttribute merges a hero's own skills with those of its equipped items before doing
 * this. GetFight turns the resulting values into a single score.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 属性计算: 属性的技能部分(skillValue)由被动技能的效果加上去, 每次重算先恢复初始值再执行一遍被动技能
/// </summary>
public static class AttributeUtils
{
    /// <summary>
    /// 用实体自身的被动技能重算属性(物品, 英雄, 宝箱, 战斗角色)
    /// </summary>
    public static void RefreshSingleAttribute(BaseEntity entity)
    {
        Refresh(entity, entity.GetComponent<SkillComponent>().skills);
    }

    /// <summary>
    /// 英雄的总属性: 英雄自身的被动技能加上身上装备的被动技能
    /// </summary>
    public static void RefreshAllAttribute(RoleInfo role)
    {
        // Copies the list so that adding the equipment skills does not grow the hero's own
        // SkillComponent list.
        List<SkillInfo> skills = new List<SkillInfo>(role.GetComponent<SkillComponent>().skills);
        for (int i = 0; i < role.equipInfos.Count; i++)
        {
            ItemInfo itemInfo = role.equipInfos[i].itemInfo;
            // Empty slots contribute nothing.
            if (itemInfo != null)
            {
                skills.AddRange(itemInfo.GetComponent<SkillComponent>().skills);
            }
        }
        Refresh(role, skills);
    }

    /// <summary>
    /// 战斗力: 显示出来的各项属性之和, 百分比属性按百分点计
    /// </summary>
    public static int GetFight(AttributeComponent attributeComponent)
    {
        float fight = 0;
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            BaseFloatAttribute attribute = attributeComponent.attributes[i];
            if (attribute.show)
            {
                // Percent attributes count in percentage points. For example, a type-2 value of 2
                // (200) plus a type-1 value of 150 gives 350.
                fight += attribute.type == 2 ? attribute.value * 100f : attribute.value;
            }
        }
        return (int)Math.Round(fight);
    }

    private static void Refresh(BaseEntity entity, List<SkillInfo> skills)
    {
        AttributeComponent attributeComponent = entity.GetComponent<AttributeComponent>();
        AttributeComponent initial = new AttributeComponent();
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            // Without this reset, each refresh would add the passive bonuses again on top of the
            // previous ones. This relies on both components listing their attributes in the same
            // order.
            attributeComponent.attributes[i].skillValue = initial.attributes[i].skillValue;
        }
        for (int i = 0; i < skills.Count; i++)
        {
            SkillInfo skill = skills[i];
            // Active skills and skills not yet learned (level 0 or below) add nothing here.
            if (skill.skillConfig.CastType != CastType.PASSIVE || skill.level <= 0)
            {
                continue;
            }
            for (int index = 0; index < skill.skillConfig.Effects.Count; index++)
            {
                // The entity acts as both caster and target, so passive effects apply to itself.
                SkillExecutor.ExecuteSkill(entity, entity, skill, index);
            }
        }
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            attributeComponent.attributes[i].commit();
        }
    }
}
