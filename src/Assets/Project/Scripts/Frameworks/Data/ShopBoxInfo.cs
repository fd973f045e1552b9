/*
 * Holds one shop box slot's config id and its config object; setting a different id raises
 * ITEM_CHANGE, and config is left out of JSON.
 */
using Newtonsoft.Json;
using System.Security.Cryptography;

public class ShopBoxInfo : IData
{
	public static string ITEM_CHANGE = "item-change";
	[JsonIgnore]
	public ShopItemConfig config;
    private int _id;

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
}
