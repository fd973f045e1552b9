/*
 * Attaches the LobbyMediator found on the scene's Canvas object and shows the banner ad on init;
 * start and stop only defer to the base class.
 */
using RSG;
using UnityEngine;

/// <summary>
/// 大厅系统
/// </summary>
public class LobbySystem : BaseSystem
{


    #region 生存周期
    public override IPromise DoInit()
    {
        var mediator = GameObject.Find("Canvas").GetComponent<LobbyMediator>();

        AddMediator(mediator);
        app.adSystem.ShowBanner();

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
    #endregion

}
