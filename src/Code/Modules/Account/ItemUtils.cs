/// <summary>
/// 物品的创建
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
        itemInfo.quality = quality > 0 ? quality : itemInfo.config.Quality;
        return itemInfo;
    }
}
