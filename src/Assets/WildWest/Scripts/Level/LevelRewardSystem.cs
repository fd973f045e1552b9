/*
 * Opens the level-up reward panel. DoInit instantiates the LevelUpAward prefab on the UI layer and
 * adds its LevelRewardMediator; DoStart also calls adSystem.ShowScreenInsertion.
 */
using RSG;
using UnityEngine;

public class LevelRewardSystem : BaseSystem
{
	public override IPromise DoInit()
	{
		GameObject go = Instantiate(app.assetSystem.LoadGameObject("LevelReward/Prefabs/LevelUpAward"));

		app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());

		AddMediator(go.GetComponent<LevelRewardMediator>());

		return base.DoInit();
	}

	public override IPromise DoStart()
	{
		app.adSystem.ShowScreenInsertion();

		return base.DoStart();
	}

	public override IPromise DoStop ()
	{
		return base.DoStop();
	}
}
