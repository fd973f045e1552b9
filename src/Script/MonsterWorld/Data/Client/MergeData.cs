/*
 * Holds the merge board's shared client state: the slot list, the merge level, the unlock index
 * and a per-item purchase count, raising a named change event whenever a notifying property is
 * set. Shop prices come from the purchase count: GetCurrentPrice and GetDiamondPrice price the
 * next purchase, and ChangeBuyCount records one, so each purchase raises the next price.
 * GetEmptySlot and GetTotalIncome scan the slot list, and the slots' own item objects decide
 * whether a slot counts as empty or as earning.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

public class MergeData : IData
{
    public const string BUY_Count_CHANGE = "buy-count-change";

    public const string MERGELEVEL_CHANGE = "mergelevel-change";
    public int _MergeLevel;

    public int MergeLevel
    {
        get => _MergeLevel;
        set
        {
            // Unlike unlockIndex, the new value is passed with the event, so listeners receive it
            // as their first argument.
            _MergeLevel = value;
            changeProperty(MERGELEVEL_CHANGE, value);
        }
    }

    public int UnlockId;

    private List<SlotInfo> _slots = new List<SlotInfo>();

    public bool isRefreshBox = true;
    public bool isRefreshVideoBox = true;
    public bool isInBattleSence;
    public bool isInNewWeaponShow;

    public const string UNLOCK_INDEX_CHANGE = "unlock-change";

    public int unlockIndex
    {
        get => _unlockIndex;
        set
        {
            _unlockIndex = value;
            changeProperty(UNLOCK_INDEX_CHANGE);
        }
    }

    /// <summary>
    /// Starts at 8; the setter raises UNLOCK_INDEX_CHANGE on every assignment, even an unchanged
    /// value.
    /// </summary>
    private int _unlockIndex = 8;


    public List<SlotInfo> slots => _slots;

    public Dictionary<int, int> ItemBuyCount = new Dictionary<int, int>();

    /// <summary>
    /// Returns the first slot whose item is null, or null when every slot is occupied or the list
    /// is empty.
    /// </summary>
    public SlotInfo GetEmptySlot()
    {
        for (int i = 0; i < _slots.Count; i++)
        {
            if (_slots[i].propItemInfo == null)
            {
                return _slots[i];
            }
        }

        return null;
    }

    public int GetBuyMaxId()
    {
        //计算可以购买物品的id
        var id = Utils.CountRoundRandom(UnlockId - 3 > 10001 ? UnlockId - 3 : 10001, UnlockId - 1);
        // Example: with UnlockId 10005 the first call draws between 10002 and 10004. With UnlockId
        // 10004 or less, the lower bound falls back to 10001, and at 10003 or below this call
        // replaces the range with 10001 to UnlockId.
        if (UnlockId <= 10003)
        {
            id = Utils.CountRoundRandom(10001, UnlockId);
        }

        return id;
    }

    public BigInteger GetCurrentPrice(int Id, String price)
    {
        int count;
        if (ItemBuyCount.ContainsKey(Id))
        {
            count = (ItemBuyCount[Id] + 1);
        }
        else
        {
            count = 1;
        }

        BigInteger basePrice = BigInteger.Parse(price);
        // The multiplier grows 7% per purchase and is rounded to a whole percentage. Example:
        // price "1000" with two earlier buys gives count 3, 1.07^3 × 100 ≈ 122.5, which rounds to
        // 123, so 1000 × 123 / 100 = 1230. BigInteger.Parse throws on a non-numeric price.
        var ratio = Math.Pow(1.07f, count) * 100;

        BigInteger newPrice = basePrice * new BigInteger(Math.Round(ratio)) / 100;
        return newPrice;
    }

    public int GetDiamondPrice(int Id, int price, int config = 10)
    {
        int count;
        if (ItemBuyCount.ContainsKey(Id))
        {
            count = (ItemBuyCount[Id] + 1);
        }
        else
        {
            count = 1;
        }

        // Linear instead: price 50, two earlier buys, config 10 gives 50 + 3 × 10 = 80.
        return price + count * config;
    }

    public BigInteger GetTotalIncome()
    {
        BigInteger gold = 0;
        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i].propItemInfo != null)
            {
                // Income is the sum of each occupied slot's configured ProduceGold string; empty
                // slots add nothing and an all-empty board yields 0.
                String incGold = slots[i].propItemInfo.config.ProduceGold;
                gold += BigInteger.Parse(incGold);
            }
        }

        return gold;
    }
    public void ChangeBuyCount(int id)
    {
        if (ItemBuyCount.ContainsKey(id))
        {
            ItemBuyCount[id] += 1;
        }
        else
        {
            ItemBuyCount.Add(id, 1);
        }

        // Raised after the count changes, so listeners recomputing prices already see the new
        // count.
        changeProperty(BUY_Count_CHANGE);
    }

    public const string SHOW_NEW_WEAPON = "show-new-weapon";

    public void ShowNewWeapon(ItemConfig weapon)
    {
        // MergeEffectMediator calls this and then commit() when a level-up merge opens the reward
        // popup.
        changeProperty(SHOW_NEW_WEAPON,weapon);
    }
    
    
}
