/*
 * Opens the daily task screen. DoInit loads the TaskView prefab, puts it on the UI layer and
 * registers its TaskMediator, and DoStart also calls ShowScreenInsertion on the ad system.
 */
using RSG;
using UnityEngine;

/// <summary>
/// 每日任务界面(任务列表和活跃度宝箱)
/// </summary>
public class TaskSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = GameObject.Instantiate(app.assetSystem.LoadGameObject("Task/Prefabs/TaskView"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<TaskMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
