/*
 * Holds the shared state of one battle: its mode, the player and boss entities, the ranking, skill
 * counters, and the component objects for entities, bullets, warnings, messages and camps. The
 * string constants are keys passed to changeProperty, which lets listeners react to the start,
 * revive, win, kill-boss and settlement screens and to state changes. The state and ShowSettlement
 * setters raise their key only when the value actually changes, while the Show methods raise
 * theirs on every call. Stages, systems and actions change this object and then call commit.
 */
using System;
using System.Collections.Generic;

public class BattleData : IData
{
    public const string SHOW_START = "show-start";
    public const string SHOW_REVIVE = "show-revive";
    public const string SHOW_BOSS_REVIVE = "show-boss-revive";
    public const string SHOW_SETTLEMENT = "game-over";
    public const string SHOW_WIN = "show-win";
    public const string STATE_CHANGE = "state-change";
    public const string SHOW_KILL_BOSS_TIP = "show-kill-boss-tip";

    public int isFirstBattle;
    public BattleType battleType;
    public BattleModelType battleModelType;
    public BattleLoadingData battleLoadingData;
    public int currentMapIndex;
    public BattleEntity playerInfo;
    public BattleEntity bossInfo;
    public int Ranking;
    public DamageStatisticComponent damageStatisticComponent;

    //------------ components--------------
    public BattleEntityComponent entityComponent;
    public BulletComponent bulletComponent;
    public WarnComponent warnComponent;
    public DamageComponent damageComponent;
    public MessageComponent messageComponent;
    public CampComponent campComponent;
    public MapInfo mapInfo;
    public DateTime startTime;

    /// <summary>
    /// state starts at Prepare, and BattleSystem skips entity, bullet and warning updates during
    /// that state.
    /// </summary>
    private GameState _state = GameState.Prepare;
    public GameState state
    {
        get { return _state; }
        set{
            if(this._state != value) {
                this._state = value;
                // Assigning the same state twice raises STATE_CHANGE only once.
                changeProperty(STATE_CHANGE);
            }
        }
    }
    private int reviveTimes;

    public int ReviveTimes
    {
        get { return reviveTimes; }
        set {
            if (reviveTimes != value)
            {
                reviveTimes = value;
            }
        }
    }

    public void ShowRevive(string nick) {
        // nick travels as the single element of the argument array.
        changeProperty(SHOW_REVIVE, new object[] { nick });
    }

    public void ShowBossRevive() {
        changeProperty(SHOW_BOSS_REVIVE);
    }

    private bool showSettlement;

    public bool ShowSettlement
    {
        get { return showSettlement; }
        set {
            if (showSettlement != value) {
                showSettlement = value;
                // Only a real change is announced, so setting it true repeatedly shows the
                // settlement once.
                changeProperty(SHOW_SETTLEMENT);
            }
        }
    }

    public void ShowStart() {
        changeProperty(SHOW_START);
    }

    public void ShowWin() {
        changeProperty(SHOW_WIN);
    }
    public bool IsWin()
    {
        // Only a ranking of exactly 1 counts as a win.
        return Ranking == 1;
    }


    public Dictionary<int, int> skillUserCount = new Dictionary<int, int>();
    public Dictionary<int, int> skillHitCount = new Dictionary<int, int>();
    public Dictionary<int, int> skillSelectCount = new Dictionary<int, int>();

    public SequenceQueue queue = new SequenceQueue();

    /// <summary>
    /// The constructor leaves damageComponent, mapInfo, playerInfo and bossInfo null until
    /// something assigns them.
    /// </summary>
    public BattleData() {
        // entityComponent receives a back-reference to this data.
        entityComponent = new BattleEntityComponent(this);
        bulletComponent = new BulletComponent();
        messageComponent = new MessageComponent();
        campComponent = new CampComponent();
        warnComponent = new WarnComponent();
        damageStatisticComponent = new DamageStatisticComponent();
        reviveTimes = 0;
    }

    internal bool IsBoss(BaseEntity target) {
        // This is a reference comparison, so while bossInfo is null a null target also counts as
        // the boss.
        return bossInfo == target;
    }

    internal bool IsNotBoss(BaseEntity target) {
        return !IsBoss(target);
    }

    internal bool IsPlayer(BattleEntity target) {
        return target == playerInfo;
    }

    internal bool IsNotPlayer(BattleEntity target) {
        return !IsPlayer(target);
    }

    internal void ShowKillBossTip(string nick) {
        changeProperty(SHOW_KILL_BOSS_TIP, new object[] { nick });
    }
}
