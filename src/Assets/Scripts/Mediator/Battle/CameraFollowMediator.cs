/*
 * Keeps this object at the battle player's position plus a fixed offset on every late update, and
 * adds a brief shake when the player's MoveComponent raises "shake". DoInit subscribes to that
 * event and DoStop removes the subscription, so nothing follows the player until DoInit has run.
 */
using UnityEngine;
using RSG;

public class CameraFollowMediator : BaseMediator {

    public Vector3 offset;
    Vector3 shakeOffset;
    private BattleData battleData;
    MoveComponent moveComponent;
    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        moveComponent = battleData.playerInfo.GetComponent<MoveComponent>();
        moveComponent.regist("shake", shake);
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }

	public override IPromise DoStop()
	{
		moveComponent.unregist("shake", shake);
		return base.DoStop();
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the position read from MoveComponent already includes
	/// this frame's movement; moveComponent stays null until DoInit sets it.
	/// </summary>
	private void LateUpdate()
    {
        if (moveComponent != null) {
            transform.position = moveComponent.pos + offset + shakeOffset;
        }
    }

    bool isShake = false;
    /// <summary>
    /// The first argument must be a boxed float distance. A shake requested while one is still
    /// running is dropped, not queued.
    /// </summary>
    void shake(params object[] objs) {
        float distance = (float)objs[0];
        if (isShake)
            return;
        isShake = true;
        StartCoroutine(shakeAction(distance));
    }
    /// <summary>
    /// The shake lasts three frames. One frame later the offset jumps by distance along a
    /// normalized direction built from Utils.CountRoundRandom values on x and negated z. The next
    /// frame it jumps to the opposite side, and then it returns to zero and the flag clears. For
    /// example, distance 0.3 gives a 0.3-unit jump each way.
    /// </summary>
    System.Collections.IEnumerator shakeAction(float distance) {
        yield return null;
        Vector3 vec = new Vector3(Utils.CountRoundRandom(0.5f, 1f),0,-Utils.CountRoundRandom(0.5f,1f));
        vec.Normalize();
        shakeOffset = vec*distance;
        yield return null;
        shakeOffset = -vec * distance;
        yield return null;
        shakeOffset = Vector3.zero;
        isShake = false;
    }
}
