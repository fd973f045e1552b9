/*
 * Holds the battle map's root transform and camera references. It keeps the battle data on init
 * and runs its map-change handler once at start, before the base start.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapMediator : BaseMediator
{
    BattleData battleData;
    public Transform MapRoot;
    public Camera battleCamera;
    Dictionary<string, Transform> blockLayers = new Dictionary<string, Transform>();

    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData) stageData;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        OnMapChange(null);
        
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    private void OnMapChange(object[] args)
    {
    }

}
