/*
 * One item shop slot: the rolled config id, the granted item's id, level and quality, and
 * receiveStatus, where 1 marks the slot as taken and 0 as available; changing id or receiveStatus
 * raises ITEM_CHANGE, while config is left out of JSON.
 */
using System.Security.Cryptography;
using Newtonsoft.Json;

public class ShopItemInfo : IData
{
	public static string ITEM_CHANGE = "item-change";
	public int itemId;
	[JsonIgnore]
	public ShopItemConfig config;
    private int _id;
    private int _receiveStatus;
    public int level;
    public int quality;
    public int id
    {
        get
        {
            return _id;
        }
		set
		{
			if (_id != value)
			{
                _id = value;
                changeProperty(ITEM_CHANGE);
            }
        }
    }
    public int receiveStatus
    {
        get
        {
            return _receiveStatus;
        }
        set
        {
            if (_receiveStatus != value)
            {
                _receiveStatus = value;
                changeProperty(ITEM_CHANGE);
            }
        }
    }
}
