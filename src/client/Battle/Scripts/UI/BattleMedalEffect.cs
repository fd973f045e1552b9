/*
 * Shows the player's dan icon, name and up to five star slots, and animates changes to them.
 * DoInit draws the current state with RefreshDanStar and registers four handlers on fightUIData.
 * Each handler first cancels any steps still pending through ClearActions, then registers up to
 * three DelayActions on app.updateSystem with cumulative times. Each handler's Get…Time method
 * returns the last of those times. DoStop unregisters the handlers and cancels pending steps.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DragonBones;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BattleMedalEffect : BaseMediator
{
	public GameObject m_StarContainer;

	public GameObject m_StarGrid;

	public List<Image> m_StarList;

	public Image m_StarBig;

	public Text m_TextRank;

	public Sprite[] m_StateStars;

	private bool isAddStar;

	public UnityArmatureComponent m_CaiDaiArmature;

	public bool isPlayArmature;

	private FightUIData fightUIData;

	private DelayAction action1;

	private DelayAction action2;

	private DelayAction action3;

	[SerializeField]
	private RectTransform tempStar;

	[SerializeField]
	private GameObject addStar;

	[SerializeField]
	private GameObject removeStar;

	public override IPromise DoInit()
	{
		RefreshDanStar();
		fightUIData = systemData as FightUIData;
		fightUIData.regist("add-star", AddStar);
		fightUIData.regist("remove-star", RemoveStar);
		fightUIData.regist("add-dan", AddDan);
		fightUIData.regist("remove-dan", RemoveDan);
		return base.DoInit();
	}

	public override IPromise DoStart()
	{
		return base.DoStart();
	}

	public override IPromise DoStop()
	{
		fightUIData.unregist("add-star", AddStar);
		fightUIData.unregist("remove-star", RemoveStar);
		fightUIData.unregist("add-dan", AddDan);
		fightUIData.unregist("remove-dan", RemoveDan);
		ClearActions();
		return base.DoStop();
	}

	/// <summary>
	/// Unregisters and forgets pending steps, so the steps of an earlier event cannot run after a
	/// newer event's.
	/// </summary>
	private void ClearActions()
	{
		if (action1 != null)
		{
			app.updateSystem.unregist(action1);
			action1 = null;
		}
		if (action2 != null)
		{
			app.updateSystem.unregist(action2);
			action2 = null;
		}
		if (action3 != null)
		{
			app.updateSystem.unregist(action3);
			action3 = null;
		}
	}

	public void RefreshDanStar()
	{
		DanRewardInfo danRewardInfoById = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
		m_StarBig.sprite = app.assetSystem.LoadDanIconAsset(danRewardInfoById.config.Icon, isSamll: false);
		m_TextRank.text = danRewardInfoById.config.Name;
		// Slot i shows when i is below the dan's Star count, and it is lit (m_StateStars[0]) when
		// i is below userInfo.DanStar; for example, Star 3 and DanStar 2 give slots 0 and 1 lit,
		// slot 2 unlit, and slots 3 and 4 hidden.
		for (int i = 0; i < 5; i++)
		{
			if (i < danRewardInfoById.config.Star)
			{
				m_StarList[i].gameObject.SetActive(true);
			}
			else
			{
				m_StarList[i].gameObject.SetActive(false);
			}
			if (i < app.appData.userInfo.DanStar)
			{
				m_StarList[i].overrideSprite = m_StateStars[0];
			}
			else
			{
				m_StarList[i].overrideSprite = m_StateStars[1];
			}
		}
	}

	private static float addStarTime_1 = 0.1f;

	private static float addStarTime_2 = 1f;

	private static float addStarTime_3 = 0.5f;

	public static float GetAddStarTime()
	{
		// Time of the last add-star step: 0.1 + 1 + 0.5 = 1.6 s.
		return addStarTime_1 + addStarTime_2 + addStarTime_3;
	}

	private void AddStar(params object[] obj)
	{
		ClearActions();
		float time = addStarTime_1;
		action1 = new DelayAction(time, delegate
		{
			app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
			// Marks slot DanStar - 1, the last lit one; with DanStar 0 there is no such slot, so
			// nothing is shown.
			if (app.appData.userInfo.DanStar != 0)
			{
				SetTempStarPos(app.appData.userInfo.DanStar - 1);
				addStar.SetActive(true);
			}
		});
		app.updateSystem.regist(action1);
		// Steps run at 0.1 s (effect on the star), 1.1 s (redraw) and 1.6 s (effect hidden).
		time += addStarTime_2;
		action2 = new DelayAction(time, delegate
		{
			RefreshDanStar();
		});
		app.updateSystem.regist(action2);
		time += addStarTime_3;
		action3 = new DelayAction(time, delegate
		{
			addStar.SetActive(false);
		});
		app.updateSystem.regist(action3);
	}

	private static float removeStarTime_1 = 0.1f;

	private static float removeStarTime_2 = 1f;

	public static float GetRemoveStarTime()
	{
		return removeStarTime_1 + removeStarTime_2;
	}

	private void RemoveStar(params object[] obj)
	{
		ClearActions();
		float time = removeStarTime_1;
		action1 = new DelayAction(time, delegate
		{
			app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
			// Marks slot DanStar, the first unlit one, and redraws in this same step.
			SetTempStarPos(app.appData.userInfo.DanStar);
			removeStar.SetActive(true);
			RefreshDanStar();
		});
		app.updateSystem.regist(action1);
		// The effect is hidden at 1.1 s, the time GetRemoveStarTime returns.
		time += removeStarTime_2;
		action2 = new DelayAction(time, delegate
		{
			removeStar.SetActive(false);
		});
		app.updateSystem.regist(action2);
	}

	private static float addDanTime_1 = 0.1f;

	private static float addDanTime_2 = 0.5f;

	private static float addDanTime_3 = 1f;

	public static float GetAddDanTime()
	{
		return addDanTime_1 + addDanTime_2 + addDanTime_3;
	}

	private void AddDan(params object[] obj)
	{
		ClearActions();
		// The dan info is read when the event arrives, and the first step uses that value.
		DanRewardInfo info = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
		float time = addDanTime_1;
		action1 = new DelayAction(time, delegate
		{
			m_StarBig.sprite = app.assetSystem.LoadDanIconAsset(info.config.Icon, isSamll: false);
			m_TextRank.text = info.config.Name;
			// Shows the new dan with every visible slot unlit; the effect lands on slot 0 at 0.6
			// s, and the real star state is redrawn at 1.6 s.
			for (int i = 0; i < 5; i++)
			{
				if (i < info.config.Star)
				{
					m_StarList[i].gameObject.SetActive(true);
				}
				else
				{
					m_StarList[i].gameObject.SetActive(false);
				}
				m_StarList[i].overrideSprite = m_StateStars[1];
			}
		});
		app.updateSystem.regist(action1);
		time += addDanTime_2;
		action2 = new DelayAction(time, delegate
		{
			SetTempStarPos(0);
			addStar.SetActive(true);
		});
		app.updateSystem.regist(action2);
		time += addDanTime_3;
		action3 = new DelayAction(time, delegate
		{
			RefreshDanStar();
			addStar.SetActive(false);
		});
		app.updateSystem.regist(action3);
	}

	private static float removeDanTime_1 = 0.1f;

	private static float removeDanTime_2 = 0.5f;

	public static float GetRemoveDanTime()
	{
		return removeDanTime_1 + removeDanTime_2;
	}

	private void RemoveDan(params object[] obj)
	{
		ClearActions();
		DanRewardInfo info = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
		float time = removeDanTime_1;
		action1 = new DelayAction(time, delegate
		{
			// Marks slot 0 when DanStar equals the new dan's Star count, otherwise slot DanStar;
			// all five slots are drawn unlit until the redraw at 0.6 s.
			if (app.appData.userInfo.DanStar == info.config.Star)
			{
				SetTempStarPos(0);
				removeStar.SetActive(true);
			}
			else
			{
				SetTempStarPos(app.appData.userInfo.DanStar);
				removeStar.SetActive(true);
			}
			for (int i = 0; i < 5; i++)
			{
				m_StarList[i].overrideSprite = m_StateStars[1];
			}
		});
		app.updateSystem.regist(action1);
		time += removeDanTime_2;
		action2 = new DelayAction(time, delegate
		{
			RefreshDanStar();
		});
		app.updateSystem.regist(action2);
	}

	[ContextMenu("test")]
	private void SetTempStarPos(int index)
	{
		// The slot's local position plus its parent's anchored position, so tempStar is placed in
		// the space that holds the slot's parent; index must be a valid slot of m_StarList.
		Vector2 anchoredPosition = m_StarList[index].rectTransform.localPosition;
		tempStar.anchoredPosition = anchoredPosition + m_StarList[index].transform.parent.GetComponent<RectTransform>().anchoredPosition;
	}
}
