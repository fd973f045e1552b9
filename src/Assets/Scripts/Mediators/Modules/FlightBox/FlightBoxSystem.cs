/*
 * Sets up the flight box feature. It registers a fresh FlightBoxData, instantiates the FlightBox
 * prefab on the UI layer, and adds its FlightBoxMediator, which reads that data as systemData.
 * Starting the system also calls the ad system's ShowScreenInsertion.
 */
using UnityEngine;

public class FlightBoxSystem : BaseSystem
{

    public override RSG.IPromise DoInit()
    {
        AddSystemData(new FlightBoxData());
        GameObject flightBox = GameObject.Instantiate(app.assetSystem.LoadGameObject("FlightBox/Prefabs/FlightBox"));
        app.layerSystem.addToUILayer(flightBox.GetComponent<RectTransform>());

        AddMediator(flightBox.GetComponent<FlightBoxMediator>());
        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion();
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }
}
