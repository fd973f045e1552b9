/*
 * Holds one flying item's start point, unit heading and speed, which the coin and diamond effect
 * mediators set and then advance every frame.
 */
using RSG;
using UnityEngine;

public class CoinItemMediator : BaseMediator
{
	public Vector3 startPos;

	public Vector3 direction;

	public float speed;

	public override IPromise DoInit()
	{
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
}
