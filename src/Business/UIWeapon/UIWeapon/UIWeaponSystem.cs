/*
 * Instantiates the weapon preview view at the same fixed world point that UIRoleSystem uses and
 * registers its UIWeaponMediator; unlike the role system, it adds no system data.
 */
using StateMachine;
using RSG;
using UnityEngine;

public class UIWeaponSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject UIWeaponView= GameObject.Instantiate(app.assetSystem.LoadGameObject("UIWeapon/Prefabs/UIWeaponView"));
        UIWeaponView.transform.position = new Vector3(-2000, 200, 0);
        AddMediator(UIWeaponView.GetComponent<UIWeaponMediator>());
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
