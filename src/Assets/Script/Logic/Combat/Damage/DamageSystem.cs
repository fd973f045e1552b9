/*
 * Finds the WorldCanvas scene object and adds its DamageMediator to this system in DoInit; the
 * remaining lifecycle calls only pass through to the base, and both update hooks do nothing.
 */
using UnityEngine;
using RSG;

public class DamageSystem : BaseSystem, UpdateAble
{
    private BattleData _battleData;

    public override IPromise DoInit()
    {
        _battleData = this.stageData as BattleData;
        DamageMediator damageMediator = GameObject.Find("WorldCanvas").GetComponent<DamageMediator>();
        this.AddMediator(damageMediator);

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
