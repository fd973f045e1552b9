/*
 * Binds each prop mediator in the inspector list to the spawn point at the same index in the
 * entity list, then adds it to the system. The props list needs at least as many entries as there
 * are spawn points.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropMediator : BaseMediator
{
    BattleData battleData;
    public List<PropItemMediator> props;

    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;

        for (int i = 0; i < battleData.entityComponent.props.Count; i++)
        {
            var mediator = props[i];
            mediator.prop = battleData.entityComponent.props[i];
            system.AddMediator(mediator);

        }

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
       

        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }
}
