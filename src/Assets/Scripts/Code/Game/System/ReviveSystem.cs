/*
 * Shows revive popups during a battle in response to events on the shared BattleData. DoInit
 * registers one handler for the normal popup and one for the boss popup, and DoStop unregisters
 * the same delegates. Each handler instantiates a prefab copy, puts it on the UI layer, and adds
 * its mediator to this system. Only the normal popup receives the event arguments, as its kill
 * tip.
 */
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class ReviveSystem : BaseSystem
{
    private BattleData battleData;

    public override IPromise DoInit()
    {
        this.battleData = (BattleData)stageData;
        battleData.regist("show-revive", showRevive);
        battleData.regist("show-boss-revive", showBossRevive);
        return base.DoInit();
    }
    private void showRevive(object[] obj)
    {
        GameObject gameObject = app.assetSystem.LoadGameObject("Battle/UI/Revive/Revive");
        gameObject = GameObject.Instantiate(gameObject);
        ReviveMediator mediator = gameObject.GetComponent<ReviveMediator>();
        // The event arguments are passed through untouched to the mediator's kill tip.
        mediator.SetKillTip(obj);
        app.layerSystem.addToUILayer(gameObject.GetComponent<RectTransform>());
        AddMediator(mediator);
    }

    private void showBossRevive(object[] obj)
    {
        GameObject gameObject = app.assetSystem.LoadGameObject("Battle/UI/Revive/BossRevive");
        gameObject = GameObject.Instantiate(gameObject);
        app.layerSystem.addToUILayer(gameObject.GetComponent<RectTransform>());
        AddMediator(gameObject.GetComponent<BossReviveMediator>());
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        battleData.unregist("show-revive", showRevive);
        battleData.unregist("show-boss-revive", showBossRevive);
        return base.DoStop();
    }
}
