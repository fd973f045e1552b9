/*
 * Keeps tutorial progress as two step numbers that the setters only let rise, sending show-guide
 * or close-guide with the new step on each rise. Json reads and writes the private fields, so
 * loading a save fires no events. jumpToStep writes the fields directly, skipping steps without
 * events. The derived checks read the closed step: below 3 means the guide battle is unfinished,
 * and below 20 means some guide remains.
 */
using System;
using Newtonsoft.Json;

/// <summary>
/// 新手引导进度: guideIndex 是已打开的最大步骤, closeIndex 是已完成的最大步骤; 两者只增不减.
/// 步骤 1, 2 在引导战斗里, 3 是战斗结算, 4..11 在大厅(合成, 英雄, 装备, 出战), 20 是商店(最后一步)
/// </summary>
public class GuideData : IData
{
    public const string SHOW_GUIDE = "show-guide";
    public const string CLOSE_GUIDE = "close-guide";
    public const string CLOSE_ALL = "close-all";
    const int BATTLE_GUIDE_END = 3;
    const int LAST_STEP = 20;

    //存档读的是字段: 读档时不经过 setter, 不会重放已保存步骤的 show-guide
    [JsonProperty("guideIndex")]
    private int _guideIndex;
    [JsonIgnore]
    public int guideIndex
    {
        get
        {
            return _guideIndex;
        }
        set
        {
            // Lower or equal values are ignored: from 4, setting 3 or 4 does nothing, while
            // setting 6 sends show-guide 6.
            if (value > _guideIndex)
            {
                _guideIndex = value;
                changeProperty(SHOW_GUIDE, value);
            }
        }
    }

    [JsonProperty("closeIndex")]
    private int _closeIndex;
    [JsonIgnore]
    public int closeIndex
    {
        get
        {
            return _closeIndex;
        }
        set
        {
            if (value > _closeIndex)
            {
                _closeIndex = value;
                changeProperty(CLOSE_GUIDE, value);
            }
        }
    }

    /// <summary>
    /// 正在第 step 步: 已打开还没完成
    /// </summary>
    public bool isInStep(int step)
    {
        // With guideIndex 2 and closeIndex 1, step 2 is current; once closeIndex reaches 2 it is
        // not.
        return _guideIndex == step && _closeIndex < step;
    }

    /// <summary>
    /// 直接跳到第 step 步(视为已完成), 不弹出该步
    /// </summary>
    public void jumpToStep(int step)
    {
        _guideIndex = Math.Max(_guideIndex, step);
        _closeIndex = Math.Max(_closeIndex, step);
    }

    public void closeAll()
    {
        changeProperty(CLOSE_ALL);
    }

    /// <summary>
    /// 还有没完成的引导
    /// </summary>
    public bool haveGuide()
    {
        return _closeIndex < LAST_STEP;
    }

    //引导战斗还没打完
    [JsonIgnore]
    public bool isGuide
    {
        get
        {
            return _closeIndex < BATTLE_GUIDE_END;
        }
    }

    //启动时直接进入引导战斗
    [JsonIgnore]
    public bool isOpenGuideBattle
    {
        get
        {
            return isGuide;
        }
    }

    //引导战斗第2步(技能教学)打开时战斗暂停, 只有玩家自己在动
    [JsonIgnore]
    public bool isStopUpdate
    {
        get
        {
            return isInStep(2);
        }
    }
}
