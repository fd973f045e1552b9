/*
 * Sets up the in-battle boss UI. It instantiates the BossUI prefab and registers its layout,
 * ranking and health mediators. It listens on battleData for game-over, which opens the result
 * system, and for show-kill-boss-tip, which spawns a timed tip. DoStop destroys the node and
 * removes both listeners.
 */
using UnityEngine;

public class BossUISystem : BaseSystem
{
    private GameObject node;
    private BattleData battleData;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;

        node = app.assetSystem.LoadGameObject("Battle/UI/Boss/BossUI");
        node = Object.Instantiate(node);
        app.layerSystem.addToUILayer(node.GetComponent<RectTransform>());
        // The mediators are looked up in the node's children, so the prefab must contain BossUI,
        // BossRank and BossHead components.
        AddMediator(node.GetComponentInChildren<BossUI>());
        AddMediator(node.GetComponentInChildren<BossRank>());
        AddMediator(node.GetComponentInChildren<BossHead>());

        battleData.regist("game-over",showSettlement);
        battleData.regist("show-kill-boss-tip", ShowKillBossTip);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        if (node != null)
        {
            Object.Destroy(node);
        }
        battleData.unregist("game-over", showSettlement);
        battleData.unregist("show-kill-boss-tip", ShowKillBossTip);
        return base.DoStop();
    }

    void showSettlement(object[] obj)
    {
        stage.AddSystem(new BossRusultSystem());
    }

    void ShowKillBossTip(object[] obj)
    {
        var tip = app.assetSystem.LoadGameObject("Battle/UI/Boss/KillBossTips");
        tip = Object.Instantiate(tip);
        app.layerSystem.addToUILayer(tip.GetComponent<RectTransform>());
        var mediator = tip.GetComponentInChildren<KillBossTipMediator>();
        // The event's first argument must be a string, the name to show. The name is set before
        // the mediator is registered with this system, which later removes it.
        mediator.setName((string)obj[0]);
         AddMediator(mediator);
    }
}
