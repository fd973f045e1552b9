/*
 * Persisted model of the leaderboard. It holds the period start and reward times, today's
 * per-career tallies, the active board type, and rows keyed first by board type and then by
 * career. RankInfo rows raise IData change events when their rank or reward state is set, so open
 * views can redraw.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;

public class RankData
{
    public const int RANK_NUMBER = 21;
    public DateTime RankTime;
    public DateTime RewardTime;
    

    public Dictionary<CareerType, int> TodayKill = new Dictionary<CareerType, int>();

    public Dictionary<CareerType, int> TodayWin = new Dictionary<CareerType, int>();

    public RankType RankType;

    public Dictionary<RankType, Dictionary<CareerType, List<RankInfo>>> rankByType =
        new Dictionary<RankType, Dictionary<CareerType, List<RankInfo>>>();

    public DateTime LastUpdateTime;
}

public class RankInfo : IData
{
    public const string RANK_CHANGE = "rank-change";
    private int rank;

    public int Rank
    {
        get { return rank; }
        set
        {
            // Rank raises RANK_CHANGE only when the value actually changes. RewardState below
            // raises REWARD_CHANGE on every assignment, even of the same value.
            if (rank != value)
            {
                rank = value;
                changeProperty(RANK_CHANGE);
            }
        }
    }

    public int KillCount;
    public int WinCount;
    public int InitParam;
    public string Name;
    public int Dan;
    public const string REWARD_CHANGE = "reward-change";
    private int rewardState;

    public int RewardState
    {
        get { return rewardState; }
        set
        {
            rewardState = value;
            changeProperty(REWARD_CHANGE);
        }
    }

    public int LastRewardId;
    public int PreviewReward;
    public int AIConfigID;
    /// <summary>
    /// Not serialised. A null config is how RankMediator finds the player's row and how
    /// RankItemMediator chooses the highlighted background.
    /// </summary>
    [JsonIgnore] public RankAIConfig config;
}
