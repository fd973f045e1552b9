/*
 * Takes an int skill id in args[0]. Without a battle stage, a player or a matching skill config,
 * it resolves null. Otherwise it raises the player's existing skill a level or adds a new level 1
 * skill, commits, refreshes the player's attributes and resolves with the SkillInfo.
 */
using RSG;

/// <summary>
/// GM: 给战斗中的玩家加一个技能(已有则升一级): Send(int 技能id); 不在战斗中或没有这个技能时什么都不做
/// </summary>
public class AddSkillCmd : MsgCmd
{
    public AddSkillCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        // args[0] must be a boxed int; any other type throws here.
        int skillId = (int)args[0];
        BattleData battleData = app.Stage == null ? null : app.Stage.stageData as BattleData;
        SkillConfig config;
        if (battleData == null || battleData.playerInfo == null || !app.configData.skillConfigs.TryGetValue(skillId, out config))
        {
            promise.Resolve(null);
            return promise;
        }
        SkillComponent skillComponent = battleData.playerInfo.GetComponent<SkillComponent>();
        SkillInfo skill = skillComponent.GetSkillByConfigId(skillId);
        if (skill != null)
        {
            skillComponent.AddSkillLevel(skillId);
        }
        else
        {
            skill = SkillUtils.InitSkill(app, skillId, 1, config);
            skillComponent.AddSkill(skill);
        }
        skillComponent.commit();
        AttributeUtils.RefreshSingleAttribute(battleData.playerInfo);
        promise.Resolve(skill);
        return promise;
    }
}
