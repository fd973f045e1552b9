/*
 * Keeps the battle screen's alive count and the player's kill count up to date. DoInit subscribes
 * to the player's kill-count-change event and fills both texts once. DoStart registers for frame
 * updates, and the alive count is re-read every frame rather than driven by an event. DoStop
 * undoes both registrations. The stage data must be a BattleData, or the cast in DoInit throws.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗界面的局势: 场上还活着的人数与玩家的击杀数
/// </summary>
public class FightUIMediator : BaseMediator, UpdateAble
{
    [SerializeField]
    private Text aliveCount;
    [SerializeField]
    private Text killCount;

    private BattleData battleData;
    private CurrentAttributeComponent currentAttributeComponent;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        currentAttributeComponent = battleData.playerInfo.GetComponent<CurrentAttributeComponent>();
        currentAttributeComponent.regist("kill-count-change", OnKillCountChange);
        // Called directly with null to show the starting kill count; the handler ignores its
        // argument.
        OnKillCountChange(null);
        RefreshAliveCount();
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
        currentAttributeComponent.unregist("kill-count-change", OnKillCountChange);
        return base.DoStop();
    }

    private void OnKillCountChange(object[] obj)
    {
        killCount.text = currentAttributeComponent.killCount.ToString();
    }

    private void RefreshAliveCount()
    {
        aliveCount.text = battleData.entityComponent.GetAliveCount().ToString();
    }

    public void frameUpdate(float delta)
    {
        RefreshAliveCount();
    }

    public void secondUpdate()
    {
    }
}
