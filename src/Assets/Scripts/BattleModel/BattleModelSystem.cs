/*
 * Opens the battle-mode panel and decides when that feature is available. DoInit loads the panel
 * prefab, puts a copy on the UI layer and hands its BattleModelMediator to the system. Lock and
 * UnLock are static checks that other code can call before opening it, based on guide state and
 * days since the first login.
 */
using RSG;
using UnityEngine;

public class BattleModelSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var battleModelViewGO = app.assetSystem.LoadGameObject("BattleModel/Prefabs/BattleModel");
        battleModelViewGO = GameObject.Instantiate(battleModelViewGO);
        app.layerSystem.addToUILayer(battleModelViewGO.GetComponent<RectTransform>());
        AddMediator(battleModelViewGO.GetComponent<BattleModelMediator>());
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

    //开放条件
    public static bool Lock(GameApp app)
    {
        // While the guide is running the feature stays locked, whatever the login date is.
        if (app.appData.guideData.isGuide)
        {
            return true;
        }
        // The first login time is stored as a tick count string; it is parsed back into a DateTime
        // below.
        string timeStamp= app.localStorageSystem.GetString("first_login_time");
        var dateTime= System.DateTime.Now;
        var firstTime = new System.DateTime(long.Parse(timeStamp));
        var day=Utils.HasDay(dateTime, firstTime);
        // Locked while the day count from Utils.HasDay is below config entry 79 minus one; if that
        // entry is 3, the feature is locked at counts 0 and 1 and opens at 2.
        return (int)day < app.configData.gameConfig[79].Value - 1;
    }

    //解锁条件
    public static bool UnLock(GameApp app)
    {
        // Always the exact opposite of Lock.
        return !Lock(app);
    }

}
