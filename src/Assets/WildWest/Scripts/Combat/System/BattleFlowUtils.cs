/*
 * Routes the player from a battle entry point to the next screen. EnterPvp clears GMConfig, then
 * shows the battle-mode system if BattleModelSystem.UnLock returns true; otherwise it shows the
 * role or weapon-skin trial if one applies, and otherwise battle preparation. TrialAndBattle runs
 * the last two checks for a mode the caller picks. Each Show method adds one system and its data
 * to the current stage. Battle reports events through cpsSystem for the player's career and role,
 * shows a transition with a random tip, and then runs the battle loading stage.
 */
using UnityEngine;

public class BattleFlowUtils
{
	public static void EnterPvp(GameApp app)
	{
		BattleType battleType = BattleType.PvP;
		GMConfig.Clear();
		
		// 判断是否需要解锁
		if (BattleModelSystem.UnLock(app))
		{
			ShowBattleModel(app, battleType);
			return;
		}
		
		if (RoleOrWeapSkinTrialSystem.IsTrial(app))
		{
			ShowRoleOrWeapSkinTrial(app, battleType, BattleModelType.Primary);
			return;
		}

		ShowBattlePrepare(app, battleType, BattleModelType.Primary);
	}
	
	public static void TrialAndBattle(GameApp app, BattleType battleType, BattleModelType battleModelType)
	{
		if (RoleOrWeapSkinTrialSystem.IsTrial(app))
		{
			ShowRoleOrWeapSkinTrial(app, battleType, battleModelType);
			return;
		}

		ShowBattlePrepare(app, battleType, battleModelType);
	}

	public static void ShowBattleModel(GameApp app, BattleType battleType)
	{
		app.Stage.AddSystem(new BattleModelSystem(), new BattleModelData(app, battleType));
	}
	
	public static void ShowRoleOrWeapSkinTrial(GameApp app, BattleType battleType, BattleModelType battleModelType)
	{
		TrialConfig trialConfig = RoleOrWeapSkinTrialSystem.getTrialConfig(app);
		
		app.Stage.AddSystem(new RoleOrWeapSkinTrialSystem(), new RoleOrWeapSkinTrialData(trialConfig, battleType, battleModelType));
	}
	
	
	public static void ShowBattlePrepare(GameApp app, BattleType battleType, BattleModelType battleModelType)
	{
		app.Stage.AddSystem(new BattlePrepareSystem(), new BattlePrepareData(battleType, battleModelType));
	}
	
	
	public static void Battle(GameApp app, BattleLoadingData battleLoadingData)
	{
		// The lookup matches the current user's role id, and roleInfo is used at once, so
		// appData.roles must hold that role.
		RoleInfo roleInfo = app.appData.roles.Find((RoleInfo r) => r.roleId == app.appData.userInfo.roldId);
		switch (roleInfo.config.Career)
		{
			case CareerType.Warrior:
				app.cpsSystem.EventRequest("90016", "1");
				break;
            case CareerType.Archer:
                app.cpsSystem.EventRequest("90018", "1");
                break;
            case CareerType.Wizard:
                app.cpsSystem.EventRequest("90017", "1");
                break;
		}
		
		// A second event key is "90" followed by the role id; for example, role 3 gives "903".
		app.cpsSystem.EventRequest("90" + app.appData.userInfo.roldId, "1");
		
		// The two-second transition starts before RunWithStage swaps in the loading stage. Its tip
		// is a random entry from tipsConfigs.
		app.transitionSystem.Show(2f, Utils.GetRandomInList(app.configData.tipsConfigs).Tips, false);
		app.RunWithStage(new BattleLoadingStage(), battleLoadingData);
	}
}
