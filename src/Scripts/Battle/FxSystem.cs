/*
 * Battle system that, at init, finds the scene object FxRoot and registers its FxMediator. The
 * object must exist with that component or the chained call throws. Its per-frame and per-second
 * updates do nothing.
 */
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FxSystem : BaseSystem, UpdateAble {

    BattleData _battleData;
    public override IPromise DoInit()
    {
        _battleData = this.stageData as BattleData;

        FxMediator fxMediator = GameObject.Find("FxRoot").GetComponent<FxMediator>();
        this.AddMediator(fxMediator);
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
