/*
 * Holds every config table that GetConfigCmd loads. Tables keyed by a row field are dictionaries,
 * BoxConfig rows are grouped into lists by BoxID, and the other tables stay as ordered lists. Each
 * collection starts empty, so a read before loading finds nothing rather than null.
 * SensitiveWordsData is the exception and stays null until it is loaded. GetConfigCmd swaps in new
 * collections rather than filling these ones.
 */
using System.Collections.Generic;

/// <summary>
/// 全部配置表, 由 GetConfigCmd 从 Resources/Config/&lt;表名&gt;.json 读入; 以 id 为键的表是字典, 其余是列表
/// </summary>
public class ConfigData
{
    /// <summary>
    /// Keyed by ID. BuyFreeItemCmd reads ids 10000 plus a level here, for example 10008 at merge
    /// level 10.
    /// </summary>
    public Dictionary<int, ItemConfig> itemConfig = new Dictionary<int, ItemConfig>();
    /// <summary>
    /// Keyed by ID; BuyFreeItemCmd reads entries 45 and 46 for the free diamond amounts.
    /// </summary>
    public Dictionary<int, GameConfig> gameConfig = new Dictionary<int, GameConfig>();
    public Dictionary<int, RoleConfig> roleConfig = new Dictionary<int, RoleConfig>();
    //按 BoxConfig.BoxID 分组
    public Dictionary<int, List<BoxConfig>> boxByBoxIdConfigs = new Dictionary<int, List<BoxConfig>>();
    public Dictionary<int, SkinConfig> skinConfigs = new Dictionary<int, SkinConfig>();
    public Dictionary<int, SkillConfig> skillConfigs = new Dictionary<int, SkillConfig>();
    public Dictionary<int, EffectConfig> effectConfigs = new Dictionary<int, EffectConfig>();
    public Dictionary<int, BuffConfig> buffConfigs = new Dictionary<int, BuffConfig>();
    public Dictionary<int, ProjectileConfig> projectileConfigs = new Dictionary<int, ProjectileConfig>();
    //键为等级
    public Dictionary<int, PlayerExpConfig> playerExpConfigs = new Dictionary<int, PlayerExpConfig>();
    //键为签到天数
    public Dictionary<int, SignConfig> signConfig = new Dictionary<int, SignConfig>();
    //键为段位
    public Dictionary<int, DanConfig> danConfigs = new Dictionary<int, DanConfig>();
    //键为伤害排名(从1开始)
    public Dictionary<int, BossRankConfig> bossRankConfigs = new Dictionary<int, BossRankConfig>();
    public Dictionary<int, TaskConfig> taskConfigs = new Dictionary<int, TaskConfig>();
    //键为转盘格子(从1开始)
    public Dictionary<int, LotteryConfig> lotteryConfigs = new Dictionary<int, LotteryConfig>();
    public Dictionary<int, TrialConfig> trialConfigs = new Dictionary<int, TrialConfig>();
    /// <summary>
    /// Keyed by ID. The shop code then picks entries by their Pos field: 0 to 3 for item slots, and
    /// 4 and 5 for boxes.
    /// </summary>
    public Dictionary<int, ShopItemConfig> shopItemConfigs = new Dictionary<int, ShopItemConfig>();
    /// <summary>
    /// Keyed by a string ID, unlike the integer-keyed tables above it.
    /// </summary>
    public Dictionary<string, LanguageConfig> languageConfigs = new Dictionary<string, LanguageConfig>();
    public List<RankRewardConfig> rankRewardConfigs = new List<RankRewardConfig>();
    public List<RankAIConfig> rankAIConfigs = new List<RankAIConfig>();
    public List<AIConfig> aiConfigs = new List<AIConfig>();
    /// <summary>
    /// Holds the same row type as aiConfigs, but is loaded from its own BossAIConfig table.
    /// </summary>
    public List<AIConfig> bossAiConfigs = new List<AIConfig>();
    public List<TipsConfig> tipsConfigs = new List<TipsConfig>();
    //改名时屏蔽的词
    public string[] SensitiveWordsData;
}
