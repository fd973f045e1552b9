using Newtonsoft.Json;

/// <summary>
/// 英雄身上的一个装备位, pos 0..4 依次是 武器, 头盔, 衣服, 鞋子, 饰品; 存档只存穿着物品的 unique
/// </summary>
public class EquipInfo : IData
{
    public const string EQUIP_CHANGE = "EQUIP_CHANGE";

    public int pos;
    //穿着物品的 unique, 读档后按它找回 itemInfo
    public string unique;

    private ItemInfo _itemInfo;
    [JsonIgnore]
    public ItemInfo itemInfo
    {
        get
        {
            return _itemInfo;
        }
        set
        {
            if (_itemInfo != value)
            {
                _itemInfo = value;
                changeProperty(EQUIP_CHANGE);
            }
        }
    }

    public static EquipType GetTypeByPos(int pos)
    {
        return (EquipType)pos;
    }
}
