/*
 * Builds the merge screen. DoInit instantiates the WeaponCompoundView prefab and puts it on the UI
 * layer. It then registers three mediators found on the prefab's root object: the board mediator
 * and the coin and diamond effect mediators. Start and stop only defer to the base class.
 */
using System;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WeapCompoundSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject prefab = app.assetSystem.LoadGameObject("WeapCompound/Prefabs/WeaponCompoundView");
        var go = UnityEngine.Object.Instantiate(prefab);
        // All three components must sit on the prefab's root, because GetComponent does not search
        // child objects.
        WeapCompoundMediator weapCompoundMediator = go.GetComponent<WeapCompoundMediator>();
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(weapCompoundMediator);
        //注册金币飞行脚本
        CoinEffectMediator coinEffectMediator = go.GetComponent<CoinEffectMediator>();
        AddMediator(coinEffectMediator);

        //注册钻石飞行脚本
        DiamondEffectMediator diamondEffectMediator = go.GetComponent<DiamondEffectMediator>();
        AddMediator(diamondEffectMediator);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
