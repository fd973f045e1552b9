/*
 * Carries a chosen trial offer and the battle settings to return to; type copies the config's
 * ItemType, where 1 means weapon skin and 2 means hero.
 */
using UnityEngine;

public class RoleOrWeapSkinTrialData : IData
{
    public TrialConfig trialconfig;
    public int type;
    public BattleType battleType;
    public BattleModelType battleModelType;

    public RoleOrWeapSkinTrialData(TrialConfig config, BattleType battleType, BattleModelType battleModelType)
    {
        this.trialconfig = config;
        this.type = trialconfig.ItemType;
        this.battleType = battleType;
        this.battleModelType = battleModelType;
    }
}
