/*
 * On init, instantiates the ActiveView prefab, places it on the UI layer and registers its
 * ActiveMediator. Starting shows a screen-insertion ad, and stopping only defers to the base.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using RSG;
using UnityEngine.UI;

public class ActiveSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = GameObject.Instantiate(app.assetSystem.LoadGameObject("Active/Prefabs/ActiveView"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<ActiveMediator>());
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
