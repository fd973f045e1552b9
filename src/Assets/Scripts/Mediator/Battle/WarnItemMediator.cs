/*
 * Shows one warning marker bound to a WarnEntity. Setting warnEntity moves the subscriptions from
 * any previous entity to the new one's move, scale and skill events, activates the object and
 * snaps it to the current position and facing. A skill interrupt removes this mediator from its
 * system. DoStop unsubscribes and deactivates the object so WarnMediator can return it to the
 * pool.
 */
using RSG;
using UnityEngine;

public class WarnItemMediator : BaseMediator {
	const int MAX_ENEMY_COUNT = 20;

    BattleData battleData;
    MoveComponent moveComponent;
    ScaleCompent scaleCompent;
    WarnEntity _warnEntity;
	public override IPromise DoInit()
	{
		battleData = (BattleData)stageData;
		return base.DoInit();
	}
	public override IPromise DoStart()
	{
		return base.DoStart();
	}
	public override IPromise DoStop()
    {
		moveComponent.unregist("pos-change", OnPosChange);
		moveComponent.unregist("direction-change", OnDirectionChange);
		scaleCompent.unregist("scale-change", ScaleChange);
		_warnEntity.skill.unregist("skill-interrupt", OnSkillInterrupt);
        gameObject.SetActive(false);
        return base.DoStop();
	}

	/// <summary>
	/// The scale event carries the new Vector3 as its first argument.
	/// </summary>
	void ScaleChange(object[] obj) {
		this.transform.localScale = (Vector3)obj[0];
	}

	/// <summary>
	/// The old entity's handlers are removed first, so a reused item never follows two entities.
	/// The handlers are then called directly with null, because they ignore their arguments, and
	/// this places the marker before any event arrives.
	/// </summary>
	public WarnEntity warnEntity { get => _warnEntity; set { 
			if(_warnEntity != null)	{
				moveComponent.unregist("pos-change", OnPosChange);
				moveComponent.unregist("direction-change", OnDirectionChange);
				scaleCompent.unregist("scale-change", ScaleChange);
				_warnEntity.skill.unregist("skill-interrupt", OnSkillInterrupt);
			}
			_warnEntity = value;

			moveComponent = _warnEntity.GetComponent<MoveComponent>();
			moveComponent.regist("pos-change", OnPosChange);
			moveComponent.regist("direction-change", OnDirectionChange);

			scaleCompent = _warnEntity.GetComponent<ScaleCompent>();
			scaleCompent.regist("scale-change", ScaleChange);
			_warnEntity.skill.regist("skill-interrupt", OnSkillInterrupt);
			gameObject.SetActive(true);
			OnPosChange(null);
			OnDirectionChange(null);
		}
	}

	/// <summary>
	/// Removes this mediator from its system when the entity's skill is interrupted.
	/// </summary>
	void OnSkillInterrupt(params object[] obj) {
		system.RemoveBean(this);
	}

	void OnDirectionChange(params object[] obj) {
        transform.forward = moveComponent.forward;
	}

	void OnPosChange(params object[] obj) {
        transform.position = moveComponent.pos;
    }
}
