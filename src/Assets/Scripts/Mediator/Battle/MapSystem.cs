/*
 * Registers the map-side mediators on init: the MapMediator on the MapRoot GameObject and the
 * CameraFollowMediator on the object named Main Camera. Both are added to this system before the
 * base init runs.
 */
using UnityEngine;
using RSG;

public class MapSystem : BaseSystem, UpdateAble
{

    BattleData _battleData;

    public override IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        
        GameObject canvas = GameObject.Find("MapRoot");
        var m=canvas.GetComponent<MapMediator>();
        AddMediator(m);

        GameObject cameraSingle = GameObject.Find("Main Camera");
        var c = cameraSingle.GetComponent<CameraFollowMediator>();
        AddMediator(c);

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

    public void frameUpdate(float delta)
    {

    }

    public void secondUpdate()
    {

    }
}
