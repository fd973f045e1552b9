/*
 * Builds ItemInfo objects from item config, and turns a box item into rewards by weighted picks
 * over box tables. Neither method sets skills or attributes or adds anything to the bag.
 */
using System.Collections.Generic;

/// <summary>
/// 物品的创建和开箱
/// </summary>
public static class ItemUtils
{
    /// <summary>
    /// 按配置创建一件物品; 品质为0时取配置的品质. 技能和属性由调用者再用 SkillUtils / AttributeUtils 填
    /// </summary>
    public static ItemInfo CreateItem(GameApp app, int configId, int count, int level = 0, int quality = 0)
    {
        ItemInfo itemInfo = new ItemInfo();
        itemInfo.ID = configId;
        itemInfo.config = app.configData.itemConfig[configId];
        itemInfo.count = count;
        itemInfo.level = level;
        // Quality 0 with a config Quality of 3 gives 3, and a quality of 4 overrides the config.
        itemInfo.quality = quality > 0 ? quality : itemInfo.config.Quality;
        return itemInfo;
    }

    /// <summary>
    /// 开一个宝箱: 宝箱配置 Param 里的每个箱子id 按玩家等级和权重摇一次, 摇到的物品(ItemId 不为0)加进 rewardList
    /// </summary>
    public static void OpenBox(GameApp app, ItemConfig boxConfig, List<RewardInfo> rewardList)
    {
        for (int i = 0; i < boxConfig.Param.Count; i++)
        {
            // Entries with an empty LevelRange apply at any level; otherwise the player's level
            // must be listed, so LevelRange [1,2,3] leaves out level 4.
            BoxConfig box = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[boxConfig.Param[i]].FindAll(b =>
                b.LevelRange.Count == 0 || b.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
            // An ItemId of 0 is a roll that gives nothing.
            if (box.ItemId != 0)
            {
                RewardInfo rewardInfo = new RewardInfo();
                rewardInfo.ItemId = box.ItemId;
                rewardInfo.Count = box.ItemNum;
                rewardInfo.Level = box.Level;
                rewardInfo.Quality = box.Quality;
                rewardList.Add(rewardInfo);
            }
        }
    }
}
