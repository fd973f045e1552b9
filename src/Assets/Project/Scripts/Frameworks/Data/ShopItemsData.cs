/*
 * Shared state for the item shop: the item slots, limitTime (the next automatic refresh in local
 * milliseconds) and ShopItemFreeCount; each property raises its own event key, TIME_CHANGE or
 * FREE_COUNT_CHANGE, only when the value really changes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Newtonsoft.Json;

public class ShopItemsData : IData
{
	public static string TIME_CHANGE = "time-change";
	public static string FREE_COUNT_CHANGE = "free-count-change";
    public List<ShopItemInfo> shopItemDatas;
    private long _limitTime;

    private int _ShopItemFreeCount;
    public long limitTime
	{
		get
		{
			return _limitTime;
		}
		set
		{
			if (this._limitTime != value)
			{
				this._limitTime = value;
				base.changeProperty(TIME_CHANGE);
			}
		}
	}

    public int ShopItemFreeCount
    {
        get
        {
            return _ShopItemFreeCount;
        }
        set
        {
            if (this._ShopItemFreeCount != value)
            {
                this._ShopItemFreeCount = value;
                base.changeProperty(FREE_COUNT_CHANGE);
            }
        }
    }
}
