/*
 * Sets up the role preview. UIRoleData is added as system data before the view prefab is
 * instantiated at a fixed world position and its UIRoleMediator is registered, because that
 * mediator reads systemData as UIRoleData in DoInit.
 */
using StateMachine;
using RSG;
using UnityEngine;

public class UIRoleSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        AddSystemData(new UIRoleData());
        GameObject UIRoleView= GameObject.Instantiate(app.assetSystem.LoadGameObject("UIRole/Prefabs/UIRoleView"));
        UIRoleView.transform.position = new Vector3(-2000, 200, 0);
        AddMediator(UIRoleView.GetComponent<UIRoleMediator>());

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
