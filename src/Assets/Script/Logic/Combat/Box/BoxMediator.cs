/*
 * Prepares the box models and hands each box entity to its view. DoInit fills BoxPool with ten
 * instances of each of the three box prefabs under BoxRoot. DoStart pairs the serialized boxes
 * list with the battle's box entities by index, adding each view to the system before giving it
 * its entity.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using RSG;

public class BoxMediator : BaseMediator {
    public Transform BoxRoot;
    private BattleData battleData;

	public override IPromise DoInit()
	{
        battleData = (BattleData)this.stageData;

        for (int i = 1; i <=3; i++)
        {
            BoxPool.Init("box_" + i, app.assetSystem.LoadGameObject("Battle/Prefabs/Box/Box_" + i), BoxRoot, 10);//初始化整个box的资源
        }
       
        return base.DoInit();
	}

    public override IPromise DoStart()
    {
        // The loop count comes from the entity list, so boxes needs at least that many entries.
        for (int i = 0; i < battleData.entityComponent.boxes.Count; i++)
        {
            BoxItemMediator item = boxes[i];
            system.AddMediator(item);
            item.boxEntity = battleData.entityComponent.boxes[i];
        }

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        BoxPool.Destroy();
        return base.DoStop();
    }

    public List<BoxItemMediator> boxes;
}
