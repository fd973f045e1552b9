/*
 * Builds the battle-mode choices for the mode selection screen. One list holds the
 * career-restricted arenas; the other holds the arenas that differ by enemy count. Dan unlock
 * levels for the higher count tiers come from config. The constructor stores app before building
 * the lists, because the count list reads gameConfig through it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleModelData : IData
{
    public BattleType battleType;

    GameApp app;
    public BattleModelData(GameApp app, BattleType battleType)
    {
        this.app = app;
        CreateCareerList();
        CreateCountList();
        this.battleType = battleType;
    }

    private void CreateCareerList()
    {
        BattleModelInfo info = new BattleModelInfo();
        info.type = CareerType.Warrior;
        info.battleModelType = BattleModelType.Warrior;
        // The career icon key is the enum name, for example "Warrior".
        info.icon = info.type.ToString();
        info.name = "战士场";
        info.Desc = "战士场<color=#fff591>仅限战士</color>进入";
        CareerList.Add(info);

        info = new BattleModelInfo();
        info.type = CareerType.Archer;
        info.battleModelType = BattleModelType.Archer;
        info.icon = info.type.ToString();
        info.name = "枪手场";
        info.Desc = "枪手场<color=#fff591>仅限枪手</color>进入";
        CareerList.Add(info);
        info = new BattleModelInfo();
        info.type = CareerType.Wizard;
        info.battleModelType = BattleModelType.Wizard;
        info.icon = info.type.ToString();
        info.name = "法师场";
        info.Desc = "法师场<color=#fff591>仅限法师</color>进入";
        CareerList.Add(info);
    }

    private void CreateCountList()
    {
        BattleModelInfo info = new BattleModelInfo();
        info.HeroCount = 10;
        info.battleModelType = BattleModelType.Primary;
        info.icon = "primary";
        info.name = "普通场";
        info.Desc = "匹配<color=#fff591>10</color>名敌人";
        HeroCountList.Add(info);
        info = new BattleModelInfo();
        info.HeroCount = 15;
        info.battleModelType = BattleModelType.Middle;
        info.icon = "middle";
        info.name = "进阶场";
        info.Desc = "匹配<color=#fff591>15</color>名敌人";
        // The middle and high tiers unlock at Dan values from gameConfig[80] and [81]. The primary
        // tier keeps UnLockDan 0.
        info.UnLockDan = app.configData.gameConfig[80].Value;
        HeroCountList.Add(info);
        info = new BattleModelInfo();
        info.HeroCount = 20;
        info.battleModelType = BattleModelType.Hight;
        info.icon = "height";
        info.name = "至尊场";
        info.Desc = "匹配<color=#fff591>20</color>名敌人";
        info.UnLockDan = app.configData.gameConfig[81].Value;
        HeroCountList.Add(info);
    }

    /// <summary>
    /// These field initializers run before the constructor body, so both lists exist when the
    /// Create methods fill them.
    /// </summary>
    public List<BattleModelInfo> CareerList = new List<BattleModelInfo>();

    public List<BattleModelInfo> HeroCountList = new List<BattleModelInfo>();
}

public class BattleModelInfo
{
    public CareerType type;
    public BattleModelType battleModelType;
    public int UnLockDan;
    /// <summary>
    /// Locked while UnLockDan exceeds the user's highest Dan reached. For example, UnLockDan 5 with
    /// maxDan 4 is locked, and with maxDan 5 it is open.
    /// </summary>
    public bool IsLock(GameApp app)
    {
        return UnLockDan > app.appData.userInfo.maxDan;
    }
    public int HeroCount = 10;
    public string icon = "";
    public string name = "";
    public string Desc = "";
}
