/*
 * Builds up to three level-up choices for the BattleEntity in args[0]. The first locked career
 * skill goes in first, if there is one. The rest are weighted draws from configs with a positive
 * Weight whose skill is not owned or is below MaxLevel. Owned skills are offered as their existing
 * SkillInfo and the others as new level 1 skills; the list is passed to setSelectSkills, committed
 * and resolved.
 */
using System.Collections.Generic;
using RSG;

/// <summary>
/// 升级时给角色备选的技能: Send(BattleEntity). 先放一个还没解锁的职业技能, 再从有权重的技能里按权重
/// 不重复地补满3个(已有的技能给原来那个, 等级未满才可选; 没有的新建为1级), 通过 SkillComponent 的 "set-select-skill" 交给界面
/// </summary>
public class GetSelectSkillsCmd : MsgCmd
{
    const int SELECT_COUNT = 3;

    public GetSelectSkillsCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        BattleEntity entity = args[0] as BattleEntity;
        SkillComponent skillComponent = entity.GetComponent<SkillComponent>();
        List<SkillInfo> selectSkills = new List<SkillInfo>();

        SkillInfo lockedSkill = skillComponent.GetFirstLockedCareerCastSkill();
        if (lockedSkill != null)
        {
            selectSkills.Add(lockedSkill);
        }

        List<SkillConfig> candidates = new List<SkillConfig>();
        foreach (SkillConfig config in app.configData.skillConfigs.Values)
        {
            if (config.Weight <= 0)
            {
                continue;
            }
            SkillInfo owned = skillComponent.GetSkillByConfigId(config.ID);
            if (owned == null || owned.level < config.MaxLevel)
            {
                candidates.Add(config);
            }
        }
        while (selectSkills.Count < SELECT_COUNT && candidates.Count > 0)
        {
            SkillConfig config = Utils.GetItemByWeight(candidates);
            // Removing each drawn config keeps the draws unique, and the loop ends when candidates
            // run out, so fewer than three skills may be offered.
            candidates.Remove(config);
            SkillInfo skill = skillComponent.GetSkillByConfigId(config.ID);
            if (skill == null)
            {
                skill = SkillUtils.InitSkill(app, config.ID, 1, config);
            }
            // A SkillInfo that is already listed is not added twice; the loop then draws again.
            if (!selectSkills.Contains(skill))
            {
                selectSkills.Add(skill);
            }
        }

        skillComponent.setSelectSkills(selectSkills);
        skillComponent.commit();
        promise.Resolve(selectSkills);
        return promise;
    }
}
