/*
 * Keeps five skill buttons in step with the player's SkillComponent: each skill change refills the
 * slot array and icons, and each frame the cooldown masks and numbers are redrawn from the slot
 * skills. DoInit registers the three skill events and the button clicks and draws once; DoStart
 * adds the per-frame update, and DoStop removes it along with the events. A click hands the slot's
 * skill to the IndicateComponent and may close a guide step.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家的技能按钮: 0 普攻, 1..3 职业技能(Index 2..4, 0级为未解锁), 4 升级选到的通用主动技能(没有则隐藏)。
/// 点击通过 IndicateComponent 的 "show-indicate" 交给 IndicateMediator 定目标并释放; 每帧显示冷却
/// </summary>
public class SkillUIMediator : BaseMediator, UpdateAble
{
    /// <summary>
    /// Must not exceed the length of any of the serialized button, icon, mask, text and lock lists,
    /// which are all indexed 0 to 4.
    /// </summary>
    const int SLOT_COUNT = 5;

    [SerializeField]
    private List<Button> skillBtns;
    [SerializeField]
    private List<Image> skillIcons;
    //冷却遮罩, fillAmount = 剩余冷却 / 本次冷却
    [SerializeField]
    private List<Image> cdMasks;
    [SerializeField]
    private List<Text> cdTexts;
    //未解锁
    [SerializeField]
    private List<GameObject> locks;

    private BattleData battleData;
    private SkillComponent skillComponent;
    private IndicateComponent indicateComponent;
    private SkillInfo[] slotSkills = new SkillInfo[SLOT_COUNT];
    //各按钮本次冷却的总时长(冷却开始时的剩余时间)
    private float[] fullCds = new float[SLOT_COUNT];

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        skillComponent = battleData.playerInfo.GetComponent<SkillComponent>();
        indicateComponent = battleData.playerInfo.GetComponent<IndicateComponent>();
        skillComponent.regist("add-skill", OnSkillChange);
        skillComponent.regist("remove-skill", OnSkillChange);
        skillComponent.regist("skill_level_up", OnSkillChange);
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            int index = i;
            app.touchSystem.Regist(skillBtns[i], () => OnClickSkill(index));
        }
        RefreshSkills();
        RefreshCD();
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.updateSystem.unregist(this);
        skillComponent.unregist("add-skill", OnSkillChange);
        skillComponent.unregist("remove-skill", OnSkillChange);
        skillComponent.unregist("skill_level_up", OnSkillChange);
        return base.DoStop();
    }

    private void OnSkillChange(object[] obj)
    {
        RefreshSkills();
    }

    private void RefreshSkills()
    {
        slotSkills[0] = skillComponent.GetNormalSkill();
        for (int i = 0; i < 3; i++)
        {
            slotSkills[i + 1] = skillComponent.getSkillByIndex(i + 2);
        }
        slotSkills[4] = skillComponent.GetFirstCommonCastSkill();

        for (int i = 0; i < SLOT_COUNT; i++)
        {
            SkillInfo skill = slotSkills[i];
            skillBtns[i].gameObject.SetActive(skill != null);
            if (skill == null)
            {
                continue;
            }
            skillIcons[i].sprite = app.assetSystem.LoadSkillIconAsset(skill.skillConfig.Icon);
            // Level 0 or below shows the lock, and OnClickSkill ignores those same skills.
            locks[i].SetActive(skill.level <= 0);
        }
    }

    private void RefreshCD()
    {
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            SkillInfo skill = slotSkills[i];
            float cd = skill == null ? 0 : skill.cd;
            // fullCds keeps the largest remaining cooldown seen since the skill was last ready and
            // serves as the denominator: a cast that leaves 8 s stores 8, so with 2 s left the
            // mask fills 2/8 = 0.25. Reaching 0 resets it, so the next cast sets a new total.
            if (cd <= 0)
            {
                fullCds[i] = 0;
            }
            else if (cd > fullCds[i])
            {
                fullCds[i] = cd;
            }
            // The cd > 0 test also keeps the division off a zero fullCds.
            cdMasks[i].fillAmount = cd > 0 ? cd / fullCds[i] : 0;
            // Rounds up, so 0.3 s left shows 1, and the text goes blank at 0 instead of showing 0.
            cdTexts[i].text = cd > 0 ? Mathf.CeilToInt(cd).ToString() : "";
        }
    }

    private void OnClickSkill(int index)
    {
        SkillInfo skill = slotSkills[index];
        if (skill == null || skill.level <= 0)
        {
            return;
        }
        indicateComponent.ShowIndicate(skill);
        indicateComponent.commit();

        //引导第2步(技能教学): 放出技能即完成
        if (app.appData.guideData.isInStep(2))
        {
            app.appData.guideData.closeIndex = 2;
            app.appData.guideData.commit();
        }
    }

    public void frameUpdate(float delta)
    {
        RefreshCD();
    }

    public void secondUpdate()
    {
    }
}
