/*
 * Builds the treasure shop UI from one prefab and adds it to the UI layer. It registers three
 * mediators found on that prefab's root: one for the shop, one for coin effects and one for
 * diamond effects. Each DoStart also calls adSystem.ShowScreenInsertion.
 */
using RSG;
using StateMachine;
using UnityEngine;


public class TreasureShopSystem : BaseSystem
{ 
    public override IPromise DoInit()
    {
       GameObject treasureShopUI=GameObject.Instantiate(app.assetSystem.LoadGameObject("TreasureShop/Prefabs/TreasureShopUI"));
       app.layerSystem.addToUILayer(treasureShopUI.GetComponent<RectTransform>()); 
       AddMediator(treasureShopUI.GetComponent<TreasureShopMediator>());
       AddMediator(treasureShopUI.GetComponent<CoinEffectMediator>());
       AddMediator(treasureShopUI.GetComponent<DiamondEffectMediator>());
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
