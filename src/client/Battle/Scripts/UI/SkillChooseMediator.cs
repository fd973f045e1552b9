/*
 * Shows the skill choices that a SkillComponent event hands over, one button per choice, and turns
 * a click into learning that skill and asking for the next set. DoInit must run first, registering
 * the handler and binding each button to its index; DoStop unregisters the handler. selectSkills
 * is shared: OnSetSelectSkill fills it, and OnChoose reads it by button index and then empties it.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 升级选技能: GetSelectSkillsCmd 通过玩家 SkillComponent 的 "set-select-skill" 给出备选技能(最多3个),
/// 选中一个后学会或升一级(AddSkillCmd), 记入 battleData.skillSelectCount, 用掉一次选择次数(SkillCount);
/// 还有次数则接着给出下一组
/// </summary>
public class SkillChooseMediator : BaseMediator
{
    [SerializeField]
    private GameObject chooseView;
    [SerializeField]
    private List<Button> chooseBtns;
    [SerializeField]
    private List<Image> chooseIcons;
    [SerializeField]
    private List<Text> chooseNames;
    [SerializeField]
    private List<Text> chooseDes;
    //选中后的等级
    [SerializeField]
    private List<Text> chooseLevels;

    private BattleData battleData;
    private SkillComponent skillComponent;
    private CurrentAttributeComponent currentAttributeComponent;
    private List<SkillInfo> selectSkills = new List<SkillInfo>();

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        skillComponent = battleData.playerInfo.GetComponent<SkillComponent>();
        currentAttributeComponent = battleData.playerInfo.GetComponent<CurrentAttributeComponent>();
        skillComponent.regist("set-select-skill", OnSetSelectSkill);
        for (int i = 0; i < chooseBtns.Count; i++)
        {
            // A fresh copy on each pass, so each callback keeps its own index instead of the
            // loop's last value.
            int index = i;
            app.touchSystem.Regist(chooseBtns[i], () => OnChoose(index));
        }
        chooseView.SetActive(false);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        skillComponent.unregist("set-select-skill", OnSetSelectSkill);
        return base.DoStop();
    }

    private void OnSetSelectSkill(object[] obj)
    {
        selectSkills = new List<SkillInfo>((List<SkillInfo>)obj[0]);
        if (selectSkills.Count == 0)
        {
            chooseView.SetActive(false);
            return;
        }
        for (int i = 0; i < chooseBtns.Count; i++)
        {
            // With two choices and three buttons, buttons 0 and 1 show and button 2 hides.
            chooseBtns[i].gameObject.SetActive(i < selectSkills.Count);
            if (i >= selectSkills.Count)
            {
                continue;
            }
            SkillInfo skill = selectSkills[i];
            chooseIcons[i].sprite = app.assetSystem.LoadSkillIconAsset(skill.skillConfig.Icon);
            chooseNames[i].text = skill.skillConfig.Name;
            chooseDes[i].text = skill.skillConfig.Des;
            //已有的技能升一级, 新技能(GetSelectSkillsCmd 已建为1级)学会
            chooseLevels[i].text = "Lv." + (skillComponent.skills.Contains(skill) ? skill.level + 1 : skill.level);
        }
        chooseView.SetActive(true);
    }

    private void OnChoose(int index)
    {
        SkillInfo skill = selectSkills[index];
        selectSkills.Clear();
        chooseView.SetActive(false);

        new AddSkillCmd(app).Send(skill.id);
        int count;
        // TryGetValue leaves count at 0 for a skill not picked before, so the first pick stores 1.
        battleData.skillSelectCount.TryGetValue(skill.id, out count);
        battleData.skillSelectCount[skill.id] = count + 1;

        // This guard keeps SkillCount from going below zero; the next test asks for another set
        // only while picks remain, so 2 becomes 1 and a new set follows, while 1 becomes 0 and the
        // view stays closed.
        if (currentAttributeComponent.SkillCount > 0)
        {
            currentAttributeComponent.SkillCount--;
        }
        if (currentAttributeComponent.SkillCount > 0)
        {
            new GetSelectSkillsCmd(app).Send(battleData.playerInfo);
        }
    }
}
