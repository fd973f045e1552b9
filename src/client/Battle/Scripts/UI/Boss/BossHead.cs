/*
 * Shows the boss's health as a slider and a "current/max" text that update on each hp-change event
 * from the boss's current-attribute component. Both components are read in DoStart, and OnHPChange
 * runs once there so the bar is correct before any damage. DoStop removes the listener.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class BossHead : BaseMediator
{
    [SerializeField]
    private Slider HpSlider;
    [SerializeField]
    private Text HPText;


    private BattleData battleData;
    private CurrentAttributeComponent currentAttributeComponent;
    private AttributeComponent attributeComponent;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        attributeComponent = battleData.bossInfo.GetComponent<AttributeComponent>();
        currentAttributeComponent = battleData.bossInfo.GetComponent<CurrentAttributeComponent>();

        battleData.bossInfo.GetComponent<CurrentAttributeComponent>().regist("hp-change", OnHPChange);
        // A direct call with null fills the bar at start, because the handler ignores its
        // argument.
        OnHPChange(null);

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        battleData.bossInfo.GetComponent<CurrentAttributeComponent>().unregist("hp-change", OnHPChange);

        return base.DoStop();
    }

    void OnHPChange(object[] obj)
    {
        HpSlider.maxValue = attributeComponent.maxHpValue;
        HpSlider.value = currentAttributeComponent.hp;
        // Both values are rounded up. Example: hp 12.3 of max 100 shows "13/100".
        HPText.text = string.Format("{0}/{1}", Mathf.CeilToInt(currentAttributeComponent.hp), Mathf.CeilToInt(attributeComponent.maxHpValue));
    }
}
