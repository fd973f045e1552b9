/*
 * Creates the guide overlay and owns its mediators. Init loads the GuideMediator prefab, places an
 * instance on the top UI layer and registers it. Start resets guide progress to index 1.
 */
using Lib.core.ui;
using Lib.manager;
using Lib.ui;
using RSG;
using UnityEngine;

public class GuideSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject GuideMediator = app.assetSystem.LoadGameObject("Guide/Prefabs/GuideMediator");
        // The loaded asset is only a template; this instance is the one placed in the scene.
        GuideMediator = GameObject.Instantiate(GuideMediator);
        app.layerSystem.addToTopLayer(GuideMediator.GetComponent<RectTransform>());
        AddMediator(GuideMediator.GetComponent<GuideMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // This runs on every start and sets the index to 1 whatever value was loaded.
        app.appData.guideData.guideIndex = 1;
        app.appData.guideData.commit();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
