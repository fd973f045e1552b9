/*
 * Registers the indicator mediator. On init it finds the IndicateRoot GameObject and adds its
 * IndicateMediator component to this system before the base init.
 */
using UnityEngine;
using RSG;

public class IndicateSystem : BaseSystem, UpdateAble
{

    BattleData _battleData;

    public override IPromise DoInit()
    {
        _battleData = stageData as BattleData;
        
        GameObject canvas = GameObject.Find("IndicateRoot");
        var m=canvas.GetComponent<IndicateMediator>();
        AddMediator(m);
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
