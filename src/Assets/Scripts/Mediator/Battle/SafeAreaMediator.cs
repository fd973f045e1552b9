/*
 * Mirrors the safe-area entity's radius in the scene. DoInit seeds the entity's radius from this
 * object's x scale, and from DoStart on, each "radius-change" event rescales the safeArea
 * transform.
 */
using RSG;
using UnityEngine;

public class SafeAreaMediator : BaseMediator {

    [SerializeField]
    Transform safeArea;

    BattleData battleData;

	Vector3 scale;

	public override IPromise DoInit()
	{
		battleData = (BattleData)stageData;
		battleData.entityComponent.safeAreaEntity.radius = transform.localScale.x;
		return base.DoInit();
	}

	/// <summary>
	/// The first argument must be a boxed float radius. It goes to both x and z while y stays 1, so
	/// 12 gives a scale of (12, 1, 12).
	/// </summary>
	void onRadiusChange(params object[] obj) {
		scale.x = (float)obj[0];
		scale.z = scale.x;
		scale.y = 1;
		safeArea.localScale = scale;
	}

	public override IPromise DoStart()
    {
		battleData.entityComponent.safeAreaEntity.regist("radius-change", onRadiusChange);
		return base.DoStart();

	}

	public override IPromise DoStop()
    {
		battleData.entityComponent.safeAreaEntity.unregist("radius-change", onRadiusChange);
		return base.DoStop();
    }
}
