/*
 * Battle system that, at init, finds the scene objects DropRoot and WorldCanvas and registers
 * their DropMediator and DropTextMediator, so drops get both models and labels. Both objects must
 * exist with those components, or the chained call throws. Its per-frame and per-second updates do
 * nothing.
 */
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DropSystem : BaseSystem, UpdateAble {

    BattleData _battleData;

    public override IPromise DoInit()
    {
        _battleData = this.stageData as BattleData;
        
        DropMediator dropMediator = GameObject.Find("DropRoot").GetComponent<DropMediator>();
        this.AddMediator(dropMediator);

        DropTextMediator dropTextMediator = GameObject.Find("WorldCanvas").GetComponent<DropTextMediator>();
        this.AddMediator(dropTextMediator);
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
