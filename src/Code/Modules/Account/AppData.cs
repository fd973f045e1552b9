/*
 * Holds all player data as fields that the load commands read and replace; GetItemInfoCmd,
 * GetRoleInfoCmd and GetUserInfoCmd assign itemData, roles and userInfo wholesale. Most fields
 * start filled, but shopBoxesData and languageData stay null until InitData builds them from
 * config.
 */
using System.Collections.Generic;

/// <summary>
/// 玩家的全部数据. 每项在读档命令执行前就已建好(有的读档命令直接往里写),
/// 依赖配置的两项在 InitData(配置读完之后)建
/// </summary>
public class AppData
{
    public UserInfo userInfo = new UserInfo();
    public List<RoleInfo> roles = new List<RoleInfo>();
    public ItemData itemData = new ItemData();
    public MergeData mergeData = new MergeData();
    public SignInfo signInfo = new SignInfo();
    public Sign1Data sign1Data = new Sign1Data();
    public TaskData taskData = new TaskData();
    public RankData rankData = new RankData();
    public GuideData guideData = new GuideData();
    public LevelRewardData levelRewardData = new LevelRewardData();
    public DanRewardData danRewardData = new DanRewardData();
    public WeaponSkinData weaponSkinData = new WeaponSkinData();
    public BattleResultBoxData battleResultBoxData = new BattleResultBoxData();
    public ShopItemsData shopItemsData = new ShopItemsData();
    public ShopBoxesData shopBoxesData;
    public ShopFreeData shopFreeData = new ShopFreeData();
    public LanguageData languageData;

    /// <summary>
    /// Must run after configuration is loaded; anything that reads these two fields earlier sees
    /// null.
    /// </summary>
    public void InitData(ConfigData configData)
    {
        shopBoxesData = new ShopBoxesData(configData.shopItemConfigs);
        languageData = new LanguageData(configData.languageConfigs);
    }
}
