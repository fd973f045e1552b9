/*
 * Loads every config table into app.configData synchronously. Each table is a JSON array read
 * through the asset system and parsed with enum names allowed. Most tables are then indexed into a
 * dictionary by a key column. A missing file, bad JSON or a repeated key rejects the promise with
 * that exception. Tables assigned before the failure keep their new values, while later ones keep
 * their old ones. On success the promise resolves with app.configData itself.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RSG;
using UnityEngine;

/// <summary>
/// 读取全部配置表到 app.configData: 每张表是 Resources/Config/&lt;表名&gt;.json 里的一个 JSON 数组, 一行一个配置对象,
/// 枚举值写名字. 表名即配置类名, 另有 BossAIConfig(boss 战的 AIConfig 行)和 SensitiveWords(字符串数组)
/// </summary>
public class GetConfigCmd : MsgCmd
{
    private const string CONFIG_PATH = "Config/";

    /// <summary>
    /// StringEnumConverter reads enum names such as a CareerType name, and by default it also
    /// accepts their integer values.
    /// </summary>
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        Converters = { new StringEnumConverter() }
    };

    public GetConfigCmd(GameApp _app) : base(_app)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        try
        {
            ConfigData config = app.configData;
            config.itemConfig = ById(Load<ItemConfig>("ItemConfig"), c => c.ID);
            config.gameConfig = ById(Load<GameConfig>("GameConfig"), c => c.ID);
            config.roleConfig = ById(Load<RoleConfig>("RoleConfig"), c => c.ID);
            config.skinConfigs = ById(Load<SkinConfig>("SkinConfig"), c => c.ID);
            config.skillConfigs = ById(Load<SkillConfig>("SkillConfig"), c => c.ID);
            config.effectConfigs = ById(Load<EffectConfig>("EffectConfig"), c => c.ID);
            config.buffConfigs = ById(Load<BuffConfig>("BuffConfig"), c => c.ID);
            config.projectileConfigs = ById(Load<ProjectileConfig>("ProjectileConfig"), c => c.ID);
            config.playerExpConfigs = ById(Load<PlayerExpConfig>("PlayerExpConfig"), c => c.ID);
            config.signConfig = ById(Load<SignConfig>("SignConfig"), c => c.ID);
            config.danConfigs = ById(Load<DanConfig>("DanConfig"), c => c.ID);
            // Keyed by Rank instead of ID, so rank 1 is the top damage entry.
            config.bossRankConfigs = ById(Load<BossRankConfig>("BossRankConfig"), c => c.Rank);
            config.taskConfigs = ById(Load<TaskConfig>("TaskConfig"), c => c.ID);
            config.lotteryConfigs = ById(Load<LotteryConfig>("LotteryConfig"), c => c.ID);
            // This table's key property is spelled Id, not ID.
            config.trialConfigs = ById(Load<TrialConfig>("TrialConfig"), c => c.Id);
            config.shopItemConfigs = ById(Load<ShopItemConfig>("ShopItemConfig"), c => c.ID);
            config.languageConfigs = ById(Load<LanguageConfig>("LanguageConfig"), c => c.ID);
            // A new dictionary is built so that a second load does not add rows onto the old
            // groups.
            config.boxByBoxIdConfigs = new Dictionary<int, List<BoxConfig>>();
            foreach (BoxConfig box in Load<BoxConfig>("BoxConfig"))
            {
                if (!config.boxByBoxIdConfigs.ContainsKey(box.BoxID))
                {
                    config.boxByBoxIdConfigs.Add(box.BoxID, new List<BoxConfig>());
                }
                config.boxByBoxIdConfigs[box.BoxID].Add(box);
            }
            config.rankRewardConfigs = Load<RankRewardConfig>("RankRewardConfig");
            config.rankAIConfigs = Load<RankAIConfig>("RankAIConfig");
            config.aiConfigs = Load<AIConfig>("AIConfig");
            config.bossAiConfigs = Load<AIConfig>("BossAIConfig");
            config.tipsConfigs = Load<TipsConfig>("TipsConfig");
            // The SensitiveWords table is an array of plain strings rather than config objects.
            config.SensitiveWordsData = Load<string>("SensitiveWords").ToArray();
        }
        catch (Exception e)
        {
            promise.Reject(e);
            return promise;
        }
        promise.Resolve(app.configData);
        return promise;
    }

    private List<T> Load<T>(string table)
    {
        // The table name is passed without its .json extension.
        TextAsset textAsset = app.assetSystem.LoadTextAsset(CONFIG_PATH + table);
        if (textAsset == null)
        {
            throw new Exception("config table not found: Resources/" + CONFIG_PATH + table + ".json");
        }
        // A file holding only the JSON literal null gives a null list, which the ById loop or
        // ToArray then throws on, rejecting the load.
        return JsonConvert.DeserializeObject<List<T>>(textAsset.text, settings);
    }

    private static Dictionary<TKey, T> ById<T, TKey>(List<T> rows, Func<T, TKey> key)
    {
        Dictionary<TKey, T> result = new Dictionary<TKey, T>();
        foreach (T row in rows)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so one duplicate row
            // fails the whole load.
            result.Add(key(row), row);
        }
        return result;
    }
}
