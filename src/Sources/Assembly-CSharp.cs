using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DragonBones;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ArrowItemMediator : BaseMediator
{
	public GameObject Transparent;

	public GameObject EnemyIcon;

	public GameObject BoxIcon;

	public GameObject MVPIcon;

	public RectTransform EnemyArrow;

	public RectTransform boxArrow;

	private RectTransform rectTransform;

	private BattleData battleData;

	private MoveComponent moveComponent;

	private CurrentAttributeComponent attributeComponent;

	private BaseEntity _entity;

	public BaseEntity entity
	{
		get
		{
			return _entity;
		}
		set
		{
			_entity = value;
			attributeComponent = _entity.GetComponent<CurrentAttributeComponent>();
			moveComponent = _entity.GetComponent<MoveComponent>();
			if (_entity is BattleEntity)
			{
				MVPChange(null);
				BoxIcon.SetActive(false);
				EnemyArrow.gameObject.SetActive(true);
				boxArrow.gameObject.SetActive(false);
				if (battleData.bossInfo == _entity)
				{
					EnemyIcon.GetComponent<Image>().overrideSprite = app.assetSystem.LoadBattleSpriteAsset("BOSSzhishi");
				}
			}
			else
			{
				MVPIcon.SetActive(false);
				EnemyIcon.SetActive(false);
				BoxIcon.SetActive(true);
				EnemyArrow.gameObject.SetActive(false);
				boxArrow.gameObject.SetActive(true);
			}
		}
	}

	public override IPromise DoInit()
	{
		rectTransform = base.gameObject.GetComponent<RectTransform>();
		battleData = stageData as BattleData;
		battleData.entityComponent.regist("mvp-change", MVPChange);
		return base.DoInit();
	}

	public override IPromise DoStart()
	{
		return base.DoStart();
	}

	public override IPromise DoStop()
	{
		battleData.entityComponent.unregist("mvp-change", MVPChange);
		return base.DoStop();
	}

	private void MVPChange(params object[] obj)
	{
		if (battleData.battleType == BattleType.MVP)
		{
			MVPIcon.SetActive(battleData.entityComponent.IsMVP(this._entity as BattleEntity));
			EnemyIcon.SetActive(battleData.entityComponent.IsNotMVP(this._entity as BattleEntity));
		}
		else
		{
			MVPIcon.SetActive(false);
			EnemyIcon.SetActive(true);
		}
	}

	private void Update()
	{
		if (battleData.entityComponent.distances.Count <= 0)
		{
			return;
		}
		if (attributeComponent != null && attributeComponent.IsAlive && moveComponent != null)
		{
			float distance = battleData.entityComponent.GetDistance(entity, battleData.playerInfo);
			if (CampComponent.IsTeammate(entity, battleData.playerInfo) || isHide(distance))
			{
				Transparent.SetActive(false);
				return;
			}
			Transparent.SetActive(true);
			Vector3 worldPoint = (moveComponent.pos - battleData.playerInfo.GetComponent<MoveComponent>().pos).normalized * 5f + battleData.playerInfo.GetComponent<MoveComponent>().pos;
			Vector3 vector = Camera.main.WorldToScreenPoint(worldPoint);
			Vector3 vector2 = Camera.main.WorldToScreenPoint(battleData.playerInfo.GetComponent<MoveComponent>().pos);
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform.parent.parent.GetComponent<RectTransform>(), vector, null, out var localPoint);
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform.parent.parent.GetComponent<RectTransform>(), vector2, null, out var localPoint2);
			float num = Vector2.Distance(localPoint2, localPoint);
			if (num > 350f)
			{
				num = 350f;
			}
			localPoint = localPoint2 + (localPoint - localPoint2).normalized * num;
			rectTransform.localPosition = new Vector3(localPoint.x, localPoint.y, 0f);
			Quaternion identity = Quaternion.identity;
			identity.SetFromToRotation(Vector3.up, localPoint - localPoint2);
			if (EnemyArrow.gameObject.activeSelf)
			{
				EnemyArrow.eulerAngles = new Vector3(identity.eulerAngles.x, 0f, identity.eulerAngles.z - 90f);
			}
			if (boxArrow.gameObject.activeSelf)
			{
				boxArrow.eulerAngles = new Vector3(identity.eulerAngles.x, 0f, identity.eulerAngles.z - 90f);
			}
		}
		else
		{
			Transparent.SetActive(false);
		}
	}

	private bool isHide(float distance)
	{
		if (battleData.battleType != BattleType.Boss || !(_entity is BattleEntity))
		{
			return distance < 80f || distance > 200f;
		}
		return distance < 80f;
	}
}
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

	public bool isPlayArmatrue;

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

	private static float addStartTime_1 = 0.1f;

	private static float addStartTime_2 = 1f;

	private static float addStartTime_3 = 0.5f;

	public static float GetAddStartTime()
	{
		return addStartTime_1 + addStartTime_2 + addStartTime_3;
	}

	private void AddStar(params object[] obj)
	{
		ClearActions();
		float time = addStartTime_1;
		action1 = new DelayAction(time, delegate
		{
			app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
			if (app.appData.userInfo.DanStar != 0)
			{
				SetTempStarPos(app.appData.userInfo.DanStar - 1);
				addStar.SetActive(true);
			}
		});
		app.updateSystem.regist(action1);
		time += addStartTime_2;
		action2 = new DelayAction(time, delegate
		{
			RefreshDanStar();
		});
		app.updateSystem.regist(action2);
		time += addStartTime_3;
		action3 = new DelayAction(time, delegate
		{
			addStar.SetActive(false);
		});
		app.updateSystem.regist(action3);
	}

	private static float removeStartTime_1 = 0.1f;

	private static float removeStartTime_2 = 1f;

	public static float GetRemoveStartTime()
	{
		return removeStartTime_1 + removeStartTime_2;
	}

	private void RemoveStar(params object[] obj)
	{
		ClearActions();
		float time = removeStartTime_1;
		action1 = new DelayAction(time, delegate
		{
			app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
			SetTempStarPos(app.appData.userInfo.DanStar);
			removeStar.SetActive(true);
			RefreshDanStar();
		});
		app.updateSystem.regist(action1);
		time += removeStartTime_2;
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
		DanRewardInfo info = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
		float time = addDanTime_1;
		action1 = new DelayAction(time, delegate
		{
			m_StarBig.sprite = app.assetSystem.LoadDanIconAsset(info.config.Icon, isSamll: false);
			m_TextRank.text = info.config.Name;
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
		DanRewardInfo value = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
		float time = removeDanTime_1;
		action1 = new DelayAction(time, delegate
		{
			if (app.appData.userInfo.DanStar == value.config.Star)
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
		Vector2 anchoredPosition = m_StarList[index].rectTransform.localPosition;
		tempStar.anchoredPosition = anchoredPosition + m_StarList[index].transform.parent.GetComponent<RectTransform>().anchoredPosition;
	}
}
public class BattleResultBoxMediator : BaseMediator
{
	private BattleData battleData;

	private FightUIData fightUIData;

	[SerializeField]
	private Slider expSlider;

	[SerializeField]
	private Text textPercent;

	[SerializeField]
	private GameObject lightAnim;

	private int percent;

	private int endPercent;

	public override IPromise DoInit()
	{
		battleData = stageData as BattleData;
		fightUIData = systemData as FightUIData;
		expSlider.maxValue = 100f;
		percent = (int)((float)app.appData.battleResultBoxData.GetValue() / (float)app.appData.battleResultBoxData.GetMax() * 100f);
		expSlider.value = percent;
		textPercent.text = percent + "%";
		fightUIData.regist("change-box-exp", ChangBoxExp);
		return base.DoInit();
	}

	public override IPromise DoStart()
	{
		return base.DoStart();
	}

	public override IPromise DoStop()
	{
		fightUIData.unregist("change-box-exp", ChangBoxExp);
		return base.DoStop();
	}

	private void ChangBoxExp(params object[] obj)
	{
		endPercent = (int)((float)app.appData.battleResultBoxData.GetValue() / (float)app.appData.battleResultBoxData.GetMax() * 100f);
		endPercent = Mathf.Min(endPercent, 100);
		StartCoroutine(expAction());
	}

	private IEnumerator expAction()
	{
		lightAnim.SetActive(true);
		expSlider.value = percent;
		textPercent.text = percent + "%";
		while (percent < endPercent)
		{
			percent++;
			expSlider.value = percent;
			textPercent.text = percent + "%";
			yield return null;
		}
		if (percent >= 100)
		{
			percent = 0;
			expSlider.value = percent;
			textPercent.text = percent + "%";
		}
		yield return new WaitForSeconds(0.5f);
		if (app.appData.battleResultBoxData.GetValue() >= app.appData.battleResultBoxData.GetMax())
		{
			new OpenBattleResultBoxCmd(app).Send().Then(delegate(object v)
			{
				if (v != null)
				{
					stage.AddSystem(new RewardSystem((RewardData)v));
				}
			});
		}
	}
}
