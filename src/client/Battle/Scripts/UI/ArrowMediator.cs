/*
 * Creates the arrows: one ArrowItemMediator per box during DoInit, and one per player other than
 * the own player. Players already present get theirs once DoStart resolves, and later ones get
 * theirs on each "add-player" event. Errors in that start step are only logged.
 */
using RSG;
using UnityEngine;

public class ArrowMediator : BaseMediator
{
	public GameObject ArrowPrefab;

	public RectTransform ArrowParent;

	private BattleData battleData;

	public override IPromise DoInit()
	{
		battleData = (BattleData)stageData;
		battleData.entityComponent.regist("add-player", OnAddPlayer);
		for (int i = 0; i < battleData.entityComponent.boxes.Count; i++)
		{
			ArrowItemMediator component = Object.Instantiate(ArrowPrefab).GetComponent<ArrowItemMediator>();
			component.transform.SetParent(ArrowParent.transform);
			// AddMediator runs the item's DoInit first, which sets its battleData; the entity
			// setter on the next line depends on it.
			system.AddMediator(component);
			component.entity = battleData.entityComponent.boxes[i];
		}
		return base.DoInit();
	}

	public override IPromise DoStart()
	{
		return base.DoStart().Then(delegate
		{
			for (int i = 0; i < battleData.entityComponent.players.Count; i++)
			{
				OnAddPlayer(new object[] { battleData.entityComponent.players[i] });
			}
		}).Catch(delegate(System.Exception e)
		{
			AppLog.Log(e);
		});
	}

	public override IPromise DoStop()
	{
		battleData.entityComponent.unregist("add-player", OnAddPlayer);
		return base.DoStop();
	}

	private void OnAddPlayer(object[] obj)
	{
		BattleEntity battleEntity = obj[0] as BattleEntity;
		if (battleEntity != battleData.playerInfo)
		{
			ArrowItemMediator component = Object.Instantiate(ArrowPrefab).GetComponent<ArrowItemMediator>();
			component.transform.SetParent(ArrowParent.transform);
			system.AddMediator(component);
			component.entity = battleEntity;
		}
	}
}
