/*
 * Instantiates the OfflineEarings prefab in DoInit, places it on the UI layer and registers its
 * OfflineMediator, which does the actual work. Start and stop only defer to the base class.
 */
using RSG;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using LuaInterface;
using Newtonsoft.Json;
using Spine;
using System.Numerics;
using Spine.Unity;
using Dreamteck.Splines.Primitives;

public class OfflineSystem : BaseSystem   {

    public override IPromise DoInit () {
        GameObject mediator = GameObject.Instantiate(app.assetSystem.LoadGameObject("OfflineEarnings/Prefabs/OfflineEarings"));
        app.layerSystem.addToUILayer(mediator.GetComponent<RectTransform>());
        AddMediator(mediator.GetComponent<OfflineMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart() {
        return base.DoStart();
    }

    public override IPromise DoStop() {
        return base.DoStop(); 
    }
}
