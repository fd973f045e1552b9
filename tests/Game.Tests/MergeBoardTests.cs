/*
 * Drives the merge board through the player's tap, drag and wait commands, then checks the coins,
 * diamonds, slot ids and texts that result. It checks them both in the live appData and in the
 * JSON saved under PlayerPrefs keys. Start writes a save with a chosen merge level and board
 * before booting, so most tests begin from a known layout; Lobby gives the default new player
 * instead. Ids flattens the slots to an id array that tests compare by range slices. The last test
 * calls the price methods on a bare MergeData without booting.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// The merge board: buy, merge, move, sell, crates and video boxes, slot unlock, idle income, the weapon shop.
public class MergeBoardTests
{
    const string Ui = "GameApp/UI/uiLayer/";
    const string Board = Ui + "WeaponCompoundView(Clone)/Adapter/";
    const string Tip = "GameApp/UI/tips";

    static string Slot(int i)
    {
        // Builds a slot's path from its index: Slot(3) gives Board + "grid/slots[3]".
        return Board + "grid/slots[" + i + "]";
    }

    static MergeData Merge
    {
        // Looked up through Play.App on every read, so after a new boot it follows the new game's
        // data.
        get { return Play.App.appData.mergeData; }
    }

    static UserInfo User
    {
        get { return Play.App.appData.userInfo; }
    }

    // The weapon (or box) ids in the 12 slots, 0 for an empty one.
    static int[] Ids(MergeData merge)
    {
        // An empty slot (null propItemInfo) maps to 0; the array lets tests slice ranges such as
        // [..4].
        return merge.slots.ConvertAll(s => s.propItemInfo == null ? 0 : s.propItemInfo.PropId).ToArray();
    }

    static MergeData SavedMerge()
    {
        // Reads the persisted copy, not the live MergeData, so an assertion on it proves the
        // change was saved.
        return JsonConvert.DeserializeObject<MergeData>(PlayerPrefs.GetString("merge_info"));
    }

    // A new player (1000 coins, 100 diamonds, guide done) whose saved board holds these ids; slots 8..11 stay locked.
    static PlayerSession Start(int mergeLevel, int unlockId, params int[] ids)
    {
        // UnlockId is passed through as given; each test picks it to match its mergeLevel.
        MergeData merge = new MergeData { MergeLevel = mergeLevel, UnlockId = unlockId };
        for (int i = 0; i < 12; i++)
        {
            // Slots 8..11 always get 20005 whatever ids holds; extra ids past eight are ignored
            // and missing ones leave the slot empty. Start(6, 10003, 20004, 0, 20003) gives a
            // weapon box in slot 0, slot 1 empty and a solid box in slot 2.
            int id = i >= 8 ? 20005 : i < ids.Length ? ids[i] : 0;
            // The item type follows the id: 20005 lock, 20004 weapon box, 20003 solid box,
            // anything else a weapon.
            ItemType type = id == 20005 ? ItemType.Merge_Lock : id == 20004 ? ItemType.Weapon_Box : id == 20003 ? ItemType.Solid_Box : ItemType.Equip;
            merge.slots.Add(new SlotInfo { index = i, propItemInfo = id == 0 ? null : new PropItemInfo(type, id, 1) });
        }
        // The save goes into the prefs before the boot, so the game loads this board rather than a
        // new one.
        return Play.Boot(new Dictionary<string, object> { { "Guide", Play.GuideDone }, { "merge_info", JsonConvert.SerializeObject(merge) } });
    }

    [Fact]
    public void BuyingWithCoinsFillsAnEmptySlotAndRaisesThePrice()
    {
        PlayerSession player = Play.Lobby();
        // A new player's board already has one 10001, so the two buys fill slots 1 and 2.
        Assert.Equal("107", Play.Text(Board + "buyBtn/price"));
        player.Run("tap " + Board + "buyBtn");
        player.Run("tap " + Board + "buyBtn");

        // 1000 - 107 - 114: the second buy costs 100 * 1.07^2, taken down to 114.
        Assert.Equal("779", User.coin);
        Assert.Equal("123", Play.Text(Board + "buyBtn/price"));
        Assert.Equal("1", Play.Text(Slot(2) + "/Level"));
        Assert.Equal(new[] { 10001, 10001, 10001, 0 }, Ids(SavedMerge())[..4]);
        Assert.Equal(2, SavedMerge().ItemBuyCount[10001]);
        Assert.Equal("779", JsonConvert.DeserializeObject<UserInfo>(PlayerPrefs.GetString("user_info")).coin);
    }

    [Fact]
    public void ShortCoinsGiveCoinsByAdAndAFullBoardShowsTheTip()
    {
        // Merge level 14 buys level 7 (6848 coins); the ad gives price(level 12) * (100 - 14) * 2 / 100.
        PlayerSession player = Start(14, 10011, 10001, 10001, 10001, 10001, 10001, 10001, 10001, 10001);
        Assert.Equal("免费金币", Play.Text(Board + "buyBtn/price"));
        player.Run("tap " + Board + "buyBtn");
        // 219136 * 172 / 100 is 376913 in integer division, plus the starting 1000 gives 377913.
        Assert.Equal((1000 + 219136 * 172 / 100).ToString(), User.coin);
        // 6848 shows as 6.84K, so the short form is cut down rather than rounded.
        Assert.Equal("6.84K", Play.Text(Board + "buyBtn/price"));

        // Slots 0..7 hold weapons and 8..11 are locked, so this buy finds no room: coins stay put
        // and no buy is counted.
        player.Run("tap " + Board + "buyBtn");
        Assert.Equal("位置已满", Play.Text(Tip));
        Assert.Equal("377913", User.coin);
        Assert.False(Merge.ItemBuyCount.ContainsKey(10007));
    }

    [Fact]
    public void MergingTwoEqualWeaponsGivesTheNextLevelEquippedOnItsCareer()
    {
        PlayerSession player = Start(6, 10003, 10004, 10004);
        // Two 10004s on slots 0 and 1 become one 10005 on the target slot; the source empties.
        player.Run("drag " + Slot(0) + " " + Slot(1));
        Assert.Equal("5", Play.Text(Slot(1) + "/Level"));
        // The wait lets the merge effect end; the EffectNode check below depends on it.
        player.Run("wait 1");

        Assert.Equal(0, EngineLoop.FindPath(Board + "EffectNode").transform.childCount);
        Assert.Equal(new[] { 0, 10005, 0 }, Ids(SavedMerge())[..3]);
        foreach (RoleInfo role in Play.App.appData.roles)
        {
            // 10005 is a bow: it goes on the archer (102) only.
            Assert.Equal(role.roleId == 102, role.equipInfos[0].itemInfo.config.ID == 10005);
        }
        // Level 5 stays below merge level 6, so the merge level does not rise.
        Assert.Equal(6, Merge.MergeLevel);
    }

    [Fact]
    public void ANewTopLevelOpensTheRewardTakenOnceOrTimesTheRateByAd()
    {
        // Merge level 1 means the level 2 result is a new top and opens the reward view.
        PlayerSession player = Start(1, 10001, 10001, 10001, 10002);
        player.Run("drag " + Slot(0) + " " + Slot(1));
        player.Run("wait 1");
        string reward = Ui + "NewWeaponReward(Clone)/";
        Assert.Equal("弓 Lv2", Play.Text(reward + "PropName"));
        Assert.Contains("source [image item_10001]\n          target [image item_10001]", player.Show());
        Assert.Equal("7", Play.Text(reward + "RewardNum"));
        Assert.NotNull(EngineLoop.FindPath("UIWeaponView(Clone)/ModelParent/Arch(Clone)"));
        player.Run("tap " + reward + "btnContinue");

        // 100 diamonds plus the 7 shown in RewardNum.
        Assert.Equal(107, User.diamonds);
        Assert.Equal(2, Merge.MergeLevel);
        Assert.Null(EngineLoop.FindPath(reward));
        Assert.Equal(new[] { 0, 10002, 10002 }, Ids(SavedMerge())[..3]);

        player.Run("drag " + Slot(1) + " " + Slot(2));
        player.Run("wait 1");
        int rate = int.Parse(Play.Text(reward + "btnDouble/rateTxt").Replace("倍钻石", ""));
        player.Run("tap " + reward + "btnDouble");
        // The level 3 reward is 8 diamonds, multiplied by the rate read from the button.
        Assert.Equal(107 + rate * 8, User.diamonds);
        Assert.Equal(3, Merge.MergeLevel);
        Assert.Equal(new[] { 0, 0, 10003 }, Ids(Merge)[..3]);
    }

    [Fact]
    public void AWeaponMovesToAnEmptySlotAndSellsOnTheBin()
    {
        PlayerSession player = Start(3, 10001, 10001, 10002, 10003);
        player.Run("drag " + Slot(0) + " " + Slot(3));
        player.Run("drag " + Slot(2) + " " + Board + "deleteBtn");

        // Selling the level 2 weapon on the bin adds 400 coins to the starting 1000.
        Assert.Equal("1400", User.coin);
        Assert.Equal("1", Play.Text(Slot(3) + "/Level"));
        Assert.Equal(new[] { 0, 10002, 0, 10001 }, Ids(SavedMerge())[..4]);
        // A tap on the bin with nothing dragged only shows its tip.
        player.Run("tap " + Board + "deleteBtn");
        Assert.True(EngineLoop.FindPath(Board + "delTips").activeSelf);
        bool saved = false;
        // The save command resolves at once, so the flag is already set by the assert.
        new SaveMergeCmd(Play.App).Send().Then(v => saved = true);
        Assert.True(saved);
    }

    [Fact]
    public void AWeaponDroppedOnItsOwnSlotLeavesTheNextDragOutsideTheSlotsWithoutEffect()
    {
        PlayerSession player = Start(3, 10001, 10001, 10001);
        // Dropping a weapon on its own slot leaves the board as it was.
        player.Run("drag " + Slot(0) + " " + Slot(0));
        // A drag onto the shop button, outside the slots, neither merges nor moves, and leaves no
        // effect behind.
        player.Run("drag " + Slot(1) + " " + Board + "shopBtn");
        player.Run("wait 1");
        Assert.Equal(new[] { 10001, 10001 }, Ids(Merge)[..2]);
    }

    [Fact]
    public void ACrateGivesAWeaponOrTheUpgradeOfferAndAVideoBoxGivesOneByAd()
    {
        PlayerSession player = Start(6, 10003, 20004, 0, 20003, 20003);
        string offer = Ui + "CompoundUpGrade(Clone)/";
        // A crate becomes a level 2 weapon (merge level - 4); 40% of the time it offers two of level 4 by ad instead.
        // Each round a crate is put in slot 0 as RefreshWeaponIncomeCmd spawns one, until the offer came twice.
        bool continued = false;
        // The 40 rounds bound the loop; it stops at the offer's second showing, which stays open
        // for btnUp below.
        for (int i = 0; i < 40; i++)
        {
            Merge.slots[0].propItemInfo = new PropItemInfo(ItemType.Weapon_Box, 20004, 1) { config = Play.App.configData.itemConfig[20004] };
            Merge.slots[0].commit();
            player.Run("tap " + Slot(0));
            if (EngineLoop.FindPath(offer) == null)
            {
                Assert.Equal(10002, Merge.slots[0].propItemInfo.PropId);
            }
            else if (!continued)
            {
                Assert.Contains(">4<", Play.Text(offer + "DescTxt"));
                player.Run("tap " + offer + "btnContinue");
                // Continue keeps the level 2 weapon in slot 0 and takes nothing else.
                Assert.Equal(new[] { 10002, 0 }, Ids(SavedMerge())[..2]);
                continued = true;
            }
            else
            {
                break;
            }
        }
        player.Run("tap " + offer + "btnUp");
        // The upgrade puts two level 4 weapons in slot 0 and the empty slot 1.
        Assert.Equal(new[] { 10004, 10004 }, Ids(SavedMerge())[..2]);
        Assert.Null(EngineLoop.FindPath(offer));

        player.Run("tap " + Slot(2));
        Assert.Equal("剑 Lv4", Play.Text(Ui + "VideoBoxReward(Clone)/TxtweaponName"));
        // Taking the video box's reward turns the box in slot 2 into a level 4 weapon.
        player.Run("tap " + Ui + "VideoBoxReward(Clone)/btnGetReward");
        player.Run("tap " + Slot(3));
        player.Run("tap " + Ui + "VideoBoxReward(Clone)/btnClose");
        // Closing the second video box leaves its box in slot 3.
        Assert.Equal(new[] { 10004, 10004, 10004, 20003 }, Ids(SavedMerge())[..4]);
        Assert.Null(EngineLoop.FindPath(Ui + "VideoBoxReward(Clone)"));
    }

    [Fact]
    public void ALockedSlotOpensByAdInOrderOnceTheMergeLevelAllows()
    {
        // Slots 8..11 open at merge levels 3, 5, 7, 9 (gameConfig 48..51), each after the one before.
        PlayerSession player = Start(5, 10002, 10001);
        Assert.Equal("武器7级解锁", Play.Text(Slot(10) + "/limitTxt"));
        // Slot 9 is allowed at level 5 but is refused while slot 8 is still locked.
        player.Run("tap " + Slot(9));
        Assert.Equal("请先解锁前面格子!", Play.Text(Tip));
        player.Run("tap " + Slot(8));
        player.Run("tap " + Slot(9));
        player.Run("tap " + Slot(10));
        // Slots 8 and 9 opened; slot 10 needs level 7, above the current 5.
        Assert.Equal("达到武器等级后解锁", Play.Text(Tip));

        MergeData saved = SavedMerge();
        // The next slot to open is 10, and slots 10 and 11 stay locked.
        Assert.Equal(10, saved.unlockIndex);
        Assert.Equal(new[] { 0, 0, 20005, 20005 }, Ids(saved)[8..]);
    }

    [Fact]
    public void EachWeaponEarnsItsGoldEveryIntervalAndBoxesAppearFromLevelFive()
    {
        PlayerSession player = Start(5, 10002, 10001, 10002);
        Assert.Equal("金币获取：2/秒", Play.Text(Board + "TotalIncome"));
        player.Run("wait 5");
        Assert.Equal("+5", Play.Text(Slot(0) + "/moneyTips/count"));
        Assert.Equal("+10", Play.Text(Slot(1) + "/moneyTips/count"));
        long coin = long.Parse(User.coin);
        player.Run("wait 7");
        // The 7 s cover one more payout of both slots: 5 + 10.
        Assert.Equal(coin + 15, long.Parse(User.coin));

        // A video box after 75 s, a crate after 90 s (the first of each spawn's intervals).
        player.Run("wait 80");
        // The new boxes take the first empty slots in order, 2 then 3.
        Assert.Equal(new[] { 10001, 10002, 20003, 20004, 0 }, Ids(SavedMerge())[..5]);
        Assert.Equal(User.coin, JsonConvert.DeserializeObject<UserInfo>(PlayerPrefs.GetString("user_info")).coin);
    }

    [Fact]
    public void TheShopSellsUnlockedLevelsForCoinsOrDiamondsAndNamesTheLevelThatOpensTheRest()
    {
        // Merge level 9 unlocks shop levels up to 6; 10 names the next one.
        PlayerSession player = Start(9, 10006, 10001);
        player.Run("tap " + Board + "shopBtn");
        string item = Ui + "WeaponShop(Clone)/adapter/content/WeaponShopItem(Clone)#";
        Assert.Contains("lockTxt \"需合成10级\"", player.Show());
        Assert.Contains("lockTxt \"未解锁\"", player.Show());
        // Levels 5 and 6 (merge level - 4 and - 3) cost diamonds: 15 + 10 per buy; lower ones coins.
        player.Run("tap " + item + "5/purchaseBtn");
        Assert.Equal("购买成功", Play.Text(Tip));
        player.Run("tap " + item + "2/purchaseBtn");
        // The level 5 weapon's first diamond buy costs 25 (15 + 10 * 1), leaving 75.
        Assert.Equal(75, User.diamonds);
        // The level 2 weapon cost 214 coins.
        Assert.Equal("786", User.coin);
        // After one buy, the next diamond price is 35.
        Assert.Contains("coinTxt \"35\"", player.Show());
        // Bought weapons go into the first empty slots, 1 then 2.
        Assert.Equal(new[] { 10001, 10005, 10002, 0 }, Ids(SavedMerge())[..4]);

        player.Run("tap " + Ui + "WeaponShop(Clone)/adapter/closeBtn");
        Assert.Null(EngineLoop.FindPath(Ui + "WeaponShop(Clone)"));
    }

    [Fact]
    public void OnlyEqualWeaponsBelowTheLastLevelMerge()
    {
        PlayerSession player = Start(35, 10032, 10001, 10002, 10035, 10035);
        player.Run("drag " + Slot(0) + " " + Slot(1));
        player.Run("drag " + Slot(2) + " " + Slot(3));
        // Different levels do not merge, and neither do two weapons of the top level 35.
        Assert.Equal(new[] { 10001, 10002, 10035, 10035 }, Ids(Merge)[..4]);
        Assert.Equal(0, EngineLoop.FindPath(Board + "EffectNode").transform.childCount);
    }

    [Fact]
    public void ThePriceGrowsSevenPercentABuyInCoinsAndTenDiamondsABuy()
    {
        MergeData merge = new MergeData();
        // With no buys yet, the price is already for the next buy: 100 * 1.07 = 107.
        Assert.Equal(107, (int)merge.GetCurrentPrice(10001, "100"));
        merge.ChangeBuyCount(10001);
        merge.ChangeBuyCount(10001);
        Assert.Equal(123, (int)merge.GetCurrentPrice(10001, "100"));
        // 1.07^3 is taken as a whole percent (123), not 122.5.
        Assert.Equal(1230, (int)merge.GetCurrentPrice(10001, "1000"));
        // The diamond price counts the coming buy: 15 + 10 * (0 + 1) = 25.
        Assert.Equal(25, merge.GetDiamondPrice(10005, 15, 10));
        merge.ChangeBuyCount(10005);
        Assert.Equal(35, merge.GetDiamondPrice(10005, 15, 10));
        // The 300th buy: 1.07^300 is far past an int's range of whole percents.
        merge.ItemBuyCount[10001] = 299;
        Assert.Equal(65334066823, (long)merge.GetCurrentPrice(10001, "100"));
    }
}
