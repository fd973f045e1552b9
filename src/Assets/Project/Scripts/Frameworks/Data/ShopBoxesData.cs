/*
 * Shared state for the shop boxes, built around a config table passed in at construction: the box
 * slots, purchase counts keyed by config Pos, an award counter, and woodTime, the next refresh
 * moment in local milliseconds, which raises TIME_CHANGE only when its value changes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class ShopBoxesData : IData
{
    public readonly Dictionary<int, ShopItemConfig> shopItemConfigs;
    public static string TIME_CHANGE = "time-change";
    public List<ShopBoxInfo> list;
    public Dictionary<int, int> boxBuyRecord;
    public int ShopBox2AwardCount;
    private long _woodTime;

    public ShopBoxesData(Dictionary<int, ShopItemConfig> shopItemConfigs)
    {
        this.shopItemConfigs = shopItemConfigs;
    }

    public long woodTime
    {
        get
        {
            return _woodTime;
        }
        set
        {
            if (_woodTime != value)
            {
                _woodTime = value;
                changeProperty(TIME_CHANGE);
            }
        }
    }
}
