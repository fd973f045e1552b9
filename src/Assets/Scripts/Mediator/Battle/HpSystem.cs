/*
 * Registers the world-space health-bar mediators. On init it finds the WorldCanvas GameObject and
 * adds its HpMediator and BoxHpMediator components to this system before the base init runs.
 */
using UnityEngine;
using RSG;

public class HpSystem : BaseSystem, UpdateAble
{

    BattleData _battleData;

    public override IPromise DoInit()
    {
        _battleData = stageData as BattleData;

        GameObject canvas = GameObject.Find("WorldCanvas");
        var hpMediator = canvas.GetComponent<HpMediator>();
        AddMediator(hpMediator);

        var boxHpMediator = canvas.GetComponent<BoxHpMediator>();
        AddMediator(boxHpMediator);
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
