/*
 * Opens the role and equipment screen: DoInit instantiates the RoleAndEquipView prefab, adds it to
 * the UI layer and registers its RoleAndEquipMediator. DoStart calls the ad system's
 * ShowScreenInsertion before the base start.
 */
using System.Security.Cryptography;
using RSG;
using UnityEngine;

public class RoleAndEquipSystem : BaseSystem
{
   

    public override IPromise DoInit()
    {
        var obj = Object.Instantiate(app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/RoleAndEquipView"));
        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        AddMediator(obj.GetComponent<RoleAndEquipMediator>());
        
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
