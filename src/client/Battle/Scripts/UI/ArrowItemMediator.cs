/*
 * Keeps an arrow on the battle UI pointing from the player toward one entity: a battle entity gets
 * the enemy or MVP icon, and any other entity gets the box icon. The entity setter picks which
 * icons and arrows show and reads battleData, so DoInit must have run first. DoInit also registers
 * MVPChange on "mvp-change", and DoStop removes it. Unity's per-frame Update then places and turns
 * the arrow, or hides it through Transparent.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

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
			// Either component may be missing; Update then just hides the arrow.
			attributeComponent = _entity.GetComponent<CurrentAttributeComponent>();
			moveComponent = _entity.GetComponent<MoveComponent>();
			if (_entity is BattleEntity)
			{
				MVPChange(null);
				BoxIcon.SetActive(false);
				EnemyArrow.gameObject.SetActive(true);
				boxArrow.gameObject.SetActive(false);
				// Only the entity that is battleData.bossInfo gets its icon sprite replaced.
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
		rectTransform = gameObject.GetComponent<RectTransform>();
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
		// Returns without touching Transparent, so the arrow keeps its last state until distances
		// has entries.
		if (battleData.entityComponent.distances.Count <= 0)
		{
			return;
		}
		if (attributeComponent != null && attributeComponent.IsAlive && moveComponent != null)
		{
			float distance = battleData.entityComponent.GetDistance(entity, battleData.playerInfo);
			// Teammates never get an arrow; for anyone else, isHide decides by distance.
			if (CampComponent.IsTeammate(entity, battleData.playerInfo) || isHide(distance))
			{
				Transparent.SetActive(false);
				return;
			}
			Transparent.SetActive(true);
			// A point 5 world units from the player toward the entity, so only the direction
			// counts; both this point and the player are projected into the grandparent
			// RectTransform's local space.
			Vector3 worldPoint = (moveComponent.pos - battleData.playerInfo.GetComponent<MoveComponent>().pos).normalized * 5f + battleData.playerInfo.GetComponent<MoveComponent>().pos;
			Vector3 screenPoint = Camera.main.WorldToScreenPoint(worldPoint);
			Vector3 playerScreenPoint = Camera.main.WorldToScreenPoint(battleData.playerInfo.GetComponent<MoveComponent>().pos);
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform.parent.parent.GetComponent<RectTransform>(), screenPoint, null, out var localPoint);
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform.parent.parent.GetComponent<RectTransform>(), playerScreenPoint, null, out var playerLocalPoint);
			float length = Vector2.Distance(playerLocalPoint, localPoint);
			// Caps the arrow's offset from the player at 350 local units in the same direction;
			// for example, a projected gap of 500 puts the arrow 350 away.
			if (length > 350f)
			{
				length = 350f;
			}
			localPoint = playerLocalPoint + (localPoint - playerLocalPoint).normalized * length;
			rectTransform.localPosition = new Vector3(localPoint.x, localPoint.y, 0f);
			Quaternion rotation = Quaternion.identity;
			// The angle is measured from straight up, and the arrows take that z angle less 90.
			rotation.SetFromToRotation(Vector3.up, localPoint - playerLocalPoint);
			if (EnemyArrow.gameObject.activeSelf)
			{
				EnemyArrow.eulerAngles = new Vector3(rotation.eulerAngles.x, 0f, rotation.eulerAngles.z - 90f);
			}
			if (boxArrow.gameObject.activeSelf)
			{
				boxArrow.eulerAngles = new Vector3(rotation.eulerAngles.x, 0f, rotation.eulerAngles.z - 90f);
			}
		}
		else
		{
			Transparent.SetActive(false);
		}
	}

	private bool isHide(float distance)
	{
		// Outside Boss battles, or for a box, the arrow shows only from 80 to 200 (150 shows, 250
		// hides); a battle entity in a Boss battle shows at any distance from 80 up.
		if (battleData.battleType != BattleType.Boss || !(_entity is BattleEntity))
		{
			return distance < 80f || distance > 200f;
		}
		return distance < 80f;
	}
}
