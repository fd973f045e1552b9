/*
 * Tracks one task's per-condition progress, its claim state and how many video rewards it has paid
 * out. AddProgress caps each counter at its target and raises PROGRESS_CHANGE only when a counter
 * moved, and the state setter raises STATE_CHANGE only on a real change. The completion and reward
 * checks read progress against config, so config must be set and progress needs an entry for every
 * ConditionValues entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 一个每日任务(或活跃度宝箱)的进度与领取状态
/// </summary>
public class TaskInfo : IData
{
    public const string STATE_CHANGE = "state-change";
    public const string PROGRESS_CHANGE = "progress-change";

    public int Id;
    [JsonIgnore]
    public TaskConfig config;
    //每个条件一项, 对应 config.Conditions
    public List<int> progress = new List<int>();
    //已领取的视频奖励次数
    public int vedioCount;

    private int _state;
    //TaskState
    public int state
    {
        get
        {
            return _state;
        }
        set
        {
            if (_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    /// <summary>
    /// 累加进度: 条件类型相同, 参数(如装备品质)达到要求的条件才加, 不超过目标值
    /// </summary>
    public void AddProgress(TaskConditionType type, int param, int count)
    {
        bool changed = false;
        for (int i = 0; i < config.Conditions.Count; i++)
        {
            if (config.Conditions[i] != type)
            {
                continue;
            }
            // A missing param counts as 0, so any param passes it; with needParam 3, a param of 2
            // is skipped.
            int needParam = i < config.ConditionParams.Count ? config.ConditionParams[i] : 0;
            if (param < needParam)
            {
                continue;
            }
            // With progress 4, count 3 and target 5, the value is capped at 5.
            int value = System.Math.Min(progress[i] + count, config.ConditionValues[i]);
            if (value != progress[i])
            {
                progress[i] = value;
                changed = true;
            }
        }
        if (changed)
        {
            changeProperty(PROGRESS_CHANGE);
        }
    }

    /// <summary>
    /// 每日重置
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < progress.Count; i++)
        {
            progress[i] = 0;
        }
        vedioCount = 0;
        state = (int)TaskState.Normal;
        changeProperty(PROGRESS_CHANGE);
    }

    //1: 所有条件都已达成
    public int isComplete()
    {
        for (int i = 0; i < config.ConditionValues.Count; i++)
        {
            if (progress[i] < config.ConditionValues[i])
            {
                return 0;
            }
        }
        return 1;
    }

    public bool CanNormalReward()
    {
        return state == (int)TaskState.Normal && isComplete() == 1;
    }

    //1: 普通奖励和视频奖励都领完了
    public int IsAllRewarded()
    {
        // Both parts are needed: the state must be Rewarded and vedioCount must have reached
        // config.VedioCount, which is always true when VedioCount is 0.
        return state == (int)TaskState.Rewarded && vedioCount >= config.VedioCount ? 1 : 0;
    }
}
