/*
 * Finds the BulletRoot scene object and adds its BulletMediator to this system in DoInit; the
 * other lifecycle calls go straight to the base, and both update hooks are empty.
 */
using UnityEngine;
using RSG;

public class BulletSystem : BaseSystem, UpdateAble
{
    private BattleData _battleData;

    public override IPromise DoInit()
    {
        _battleData = this.stageData as BattleData;
        BulletMediator bulletMediator = GameObject.Find("BulletRoot").GetComponent<BulletMediator>();
        this.AddMediator(bulletMediator);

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
