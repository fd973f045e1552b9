/*
 * Instantiates the Platform/Setting prefab in DoInit, places it on the UI layer and registers its
 * SettingMediator; DoStart calls app.adSystem.ShowScreenInsertion. showService attaches a second
 * mediator, the service panel, to this same system.
 */
using RSG;
using UnityEngine;
public class SettingSystem : BaseSystem
{
    public override IPromise DoInit ()
    {
        GameObject mediator = GameObject.Instantiate(app.assetSystem.LoadGameObject("Platform/Setting"));
        app.layerSystem.addToUILayer(mediator.GetComponent<RectTransform>());

        AddMediator(mediator.GetComponent<SettingMediator>());

        return base.DoInit();
    }

    public override IPromise DoStart ()
    {
        app.adSystem.ShowScreenInsertion();
        return base.DoStart();
    }

    public override IPromise DoStop ()
    {
        return base.DoStop();
    }

    /// <summary>
    /// Called from SettingMediator. Each call instantiates a new Platform/Service panel and adds
    /// its ServiceMediator to this system.
    /// </summary>
    internal void showService()
    {
        GameObject mediator = GameObject.Instantiate(app.assetSystem.LoadGameObject("Platform/Service"));
        app.layerSystem.addToUILayer(mediator.GetComponent<RectTransform>());

        AddMediator(mediator.GetComponent<ServiceMediator>());
    }

}
