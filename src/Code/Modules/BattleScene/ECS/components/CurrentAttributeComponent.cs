/// <summary>
/// 战斗中的当前数值: 血量, 段位, 局内等级与经验, 击杀/死亡次数
/// </summary>
public class CurrentAttributeComponent : IData, IComp
{
    public const string HP_CHANGE = "hp-change";
    public const string LEVEL_CHANGE = "level-change";
    public const string KILL_COUNT_CHANGE = "kill-count-change";

    private float _hp;
    /// <summary>
    /// The setter raises HP_CHANGE only when the value differs. Callers such as DamageComponent
    /// still commit afterwards.
    /// </summary>
    public float hp
    {
        get
        {
            return _hp;
        }
        set
        {
            if (_hp != value)
            {
                _hp = value;
                changeProperty(HP_CHANGE);
            }
        }
    }

    //段位
    public int Dan;

    private int _level;
    public int level
    {
        get
        {
            return _level;
        }
        set
        {
            // Adding one level per step raises one LEVEL_CHANGE each time, as in the level-up loop
            // of AddKillExp.
            if (_level != value)
            {
                _level = value;
                changeProperty(LEVEL_CHANGE);
            }
        }
    }

    public int exp;
    public int maxExp;

    private int _killCount;
    public int killCount
    {
        get
        {
            return _killCount;
        }
        set
        {
            // Incrementing fires KILL_COUNT_CHANGE, which the BattleEntityComponent MVP logic
            // reads through killCount.
            if (_killCount != value)
            {
                _killCount = value;
                changeProperty(KILL_COUNT_CHANGE);
            }
        }
    }

    //死亡次数
    public int DeadCount;

    //可选择的技能次数(升级获得)
    public int SkillCount;

    //数据是否已初始化完成
    public bool IsCreateOver;

    public bool IsAlive
    {
        get
        {
            return _hp > 0;
        }
    }

    public bool IsDead
    {
        get
        {
            // hp 0 counts as dead, so a new component whose hp has not been set yet reads as dead.
            return _hp <= 0;
        }
    }
}
