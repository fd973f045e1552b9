/*
 * Loads the GMView prefab, places it on the top layer rather than the UI layer, and adds its
 * GMMediator to this system; start and stop only defer to BaseSystem.
 */
using UnityEngine;

public class GMSystem : BaseSystem
{
    public override RSG.IPromise DoInit()
    {

        GameObject GM = GameObject.Instantiate(app.assetSystem.LoadGameObject("GM/Prefabs/GMView"));
        app.layerSystem.addToTopLayer(GM.GetComponent<RectTransform>());
        AddMediator(GM.GetComponent<GMMediator>());
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }
}
