/*
 * Battle system that, during DoInit, finds the scene object named "RoleRoot" and registers its
 * RoleMediator; its update hooks do nothing. If that object is missing, GameObject.Find returns
 * null and the GetComponent call throws.
 */
using RSG;
using UnityEngine;

public class RoleSystem : BaseSystem, UpdateAble {
	BattleData _battleData;
	public override IPromise DoInit()
	{
        _battleData = stageData as BattleData;
		RoleMediator roleMediator = GameObject.Find("RoleRoot").GetComponent<RoleMediator>();
        AddMediator(roleMediator);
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
