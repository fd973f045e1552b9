using UnityEngine;
using UnityEngine.UI;

public class FightUISystem : BaseSystem
{
    private FightUIData fightUIData;
    /// <summary>
    /// The data passed in is added as system data, which is how mediators obtain it through
    /// stage.GetBean&lt;FightUISystem&gt;().systemData.
    /// </summary>
    public FightUISystem(FightUIData fightUIData)
    {
        this.fightUIData = fightUIData;
        AddSystemData(fightUIData);
    }

    public override IPromise DoInit()
    {
        // Relies on a scene object named "Canvas" carrying all the listed mediator components.
        var canvas = GameObject.Find("Canvas");
        AddMediator(canvas.GetComponentInChildren<JoystickMediator>());
        AddMediator(canvas.GetComponent<FightUIMediator>());
        AddMediator(canvas.GetComponent<SkillUIMediator>());
        AddMediator(canvas.GetComponent<FightMessageMediator>());
        AddMediator(canvas.GetComponent<SkillChooseMediator>());
        AddMediator(canvas.GetComponent<BroadcastMediator>());
        AddMediator(canvas.GetComponent<ArrowMediator>());
        BattleData battleData = (BattleData) stageData;
        BattleResultMediator resultMediator = canvas.GetComponent<BattleResultMediator>();
        // The result mediator is registered only for Star battles; otherwise its view is hidden
        // and the component stays unregistered.
        if (battleData.battleType == BattleType.Star )
        {
            AddMediator(resultMediator);
        }
        else
        {
            resultMediator.BattleResultView.SetActive(false);
        }


        // Unregistered in DoStop, so the panel can only open while this system runs.
        fightUIData.regist(FightUIData.SHOW_UP_DAN_PANEL, ShowUpDanPanel);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {   
        fightUIData.unregist(FightUIData.SHOW_UP_DAN_PANEL, ShowUpDanPanel);
        return base.DoStop();
    }

    private void ShowUpDanPanel(object[] obj)
    {
        // Each event creates a new DanChange panel and registers its mediator with this system.
        GameObject node = Object.Instantiate(app.assetSystem.LoadGameObject("Battle/UI/DanChange/DanChange"));
        app.layerSystem.addToUILayer(node.GetComponent<RectTransform>());
        AddMediator(node.GetComponent<DanChangeMediator>());
    }
}
