/*
 * Creates the battle's safe-area entity during DoInit. It builds SkillInfo(25, 1), attaches that
 * skill's config and effects, and gives the entity the skill, the battle's shared DamageComponent
 * and the safe-area camp. It then registers the mediator of the "SafeArea" scene object. The
 * update hooks do nothing.
 */
using UnityEngine;
using RSG;
using UnityEngine.AI;

public class SafeAreaSystem : BaseSystem, UpdateAble
{
	BattleData battleData;

	public override IPromise DoInit()
	{
		battleData = stageData as BattleData;
		SkillInfo skillInfo = new SkillInfo(25, 1);
		// The config is looked up with skillInfo.id before InitSkillEffects runs.
		skillInfo.skillConfig = app.configData.skillConfigs[skillInfo.id];
        SkillUtils.InitSkillEffects(app,skillInfo);
		
		battleData.entityComponent.safeAreaEntity = new SafeAreaEntity(battleData.entityComponent, skillInfo);
		battleData.entityComponent.safeAreaEntity.GetComponent<SkillComponent>().AddSkill(skillInfo);
		battleData.entityComponent.safeAreaEntity.AddComponent<DamageComponent>(battleData.damageComponent);
        battleData.entityComponent.safeAreaEntity.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetSafeAreaCamp();
		// The entity must exist before this point, because SafeAreaMediator.DoInit writes its
		// radius into safeAreaEntity.
		SafeAreaMediator safeArea = GameObject.Find("SafeArea").GetComponent<SafeAreaMediator>();
		AddMediator(safeArea);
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
