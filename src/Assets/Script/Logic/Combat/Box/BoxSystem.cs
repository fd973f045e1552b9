/*
 * Registers the box mediator and, only in boss battles, revives dead boxes on a timer. In those
 * battles frameUpdate adds up time while the battle is in the Fight state. Each time the total
 * passes the configured revive interval, it calls reviveBox, which walks the box list in order and
 * revives dead boxes up to the configured count. Registering with and removing from the update
 * system are both gated on the same battle type, so the two stay paired.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;

public class BoxSystem : BaseSystem, UpdateAble
{
    private BattleData battleData;
    /// <summary>
    /// Fight time since the last revive pass; it does not advance outside the Fight state.
    /// </summary>
    float time;

    float reviveTime;

    int maxReviveCount;

    public override IPromise DoInit()
    {
        battleData = this.stageData as BattleData;
        BoxMediator boxMediator = GameObject.Find("BoxRoot").GetComponent<BoxMediator>();
        this.AddMediator(boxMediator);
        if (battleData.battleType == BattleType.Boss)
        {
            reviveTime = app.configData.gameConfig[76].Value;
            maxReviveCount = app.configData.gameConfig[77].Value;

            app.updateSystem.regist(this);
        }
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        if (battleData.battleType == BattleType.Boss)
        {
            app.updateSystem.unregist(this);
        }
        return base.DoStop();
    }

    public void frameUpdate(float delta)
    {
        if (battleData.state == GameState.Fight)
        {
            time += delta;

            if (time > reviveTime)
            {
                // Subtracting instead of resetting keeps the remainder: with reviveTime 10 and
                // time 10.3, 0.3 carries toward the next pass.
                time -= reviveTime;
                reviveBox();//复活已死亡宝箱
            }
        }
    }

    public void secondUpdate()
    {
    }

    public void reviveBox()
    {
        // Limits revives per pass: with a limit of 2 and three dead boxes, only the first two dead
        // ones in list order come back.
        int count = maxReviveCount;

        List<BoxEntity> boxList = battleData.entityComponent.boxes;
        int len = boxList.Count;
        for (int i = 0; i < len; i++)
        {
            if (boxList[i].GetComponent<CurrentAttributeComponent>().IsDead)
            {
                count--;
                boxList[i].revive();
                boxList[i].commit();
            }
            if (count <= 0)
            {
                break;
            }
        }
    }
}
