/*
 * Builds a custom save from anonymous objects serialized into the PlayerPrefs keys the game reads,
 * boots on it, and drives the hero, equipment and weapon-skin screens through a PlayerSession.
 * Tests check the text and visibility of screen objects and the live appData behind them, and,
 * after quit, what was written back to PlayerPrefs. Two tests call the equip command and the skin
 * data directly, to pin down the fighting-power sum and when a skin counts as new. Hero status
 * goes 0 locked, 1 granted but wanting an ad, 2 owned, 3 in use. Skin state goes 0 locked, 1
 * unlocked, 2 used.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// Heroes, equipment and weapon skins, from the lobby.
public class HeroEquipmentAndSkinTests
{
    const string Ui = "GameApp/UI/uiLayer/";
    const string Hero = Ui + "RoleAndEquipView(Clone)/adapter/roleMediator/";
    const string Equip = Ui + "RoleAndEquipView(Clone)/adapter/equipMediator/";
    const string Sale = Ui + "WinBulkSale(Clone)/";
    const string Des = Ui + "WinEquipDes(Clone)/";
    const string Skin = Ui + "WeaponSkin(Clone)/";

    // A save with the guide done: the archer (102) granted but still wanting an ad, the wizard (103) locked behind
    // the sign-in, the berserker (104) with all its fragments; two helmets (levels 1 and 3), clothes, a ring;
    // the sword skin's 10 fragments and 3 of the wand skin's.
    static Dictionary<string, object> Save()
    {
        // Argument order is id, unique, level, quality, count. h1 and h3 share one helmet id at
        // levels 1 and 3; f1 holds 10 of one fragment item and f3 holds 3 of another.
        var items = new List<object>
        {
            Item(10001, "w1", 0, 1, 1), Item(10002, "w2", 0, 1, 1), Item(10003, "w3", 0, 1, 1),
            Item(11001, "h1", 1, 1, 1), Item(11001, "h3", 3, 1, 1), Item(12001, "c1", 1, 2, 1), Item(14001, "j1", 1, 1, 1),
            Item(31001, "f1", 0, 4, 10), Item(31003, "f3", 0, 4, 3)
        };
        // Role arguments are id, weapon in slot 0, status and fragments, so the four heroes start
        // at statuses 3, 1, 0, 0 and only 104 holds fragments.
        var roles = new List<object> { Role(101, "w1", 3, 0), Role(102, "w2", 1, 0), Role(103, "w3", 0, 0), Role(104, "w1", 0, 5) };
        return new Dictionary<string, object>
        {
            { "Guide", Play.GuideDone },
            { "item_info", JsonConvert.SerializeObject(new { items }) },
            { "role_info", JsonConvert.SerializeObject(roles) }
        };
    }

    static object Item(int id, string unique, int level, int quality, int count)
    {
        // The property names must match the save's JSON fields, because item_info is deserialized
        // by these names.
        return new { ID = id, count, level, quality, unique };
    }

    static object Role(int id, string weapon, int status, int fragment)
    {
        // Five slots: slot 0 wears the given weapon, and slots 1 to 4 are empty with a null
        // unique.
        var slots = new List<object> { new { pos = 0, unique = weapon } };
        for (int pos = 1; pos < 5; pos++)
        {
            slots.Add(new { pos, unique = (string)null });
        }
        return new { roleId = id, fragment, status, equipInfos = slots };
    }

    static RoleInfo RoleOf(int id)
    {
        return Play.App.appData.roles.Find(r => r.roleId == id);
    }

    static ItemInfo Bag(string unique)
    {
        return Play.App.appData.itemData.items.Find(i => i.unique == unique);
    }

    [Fact]
    public void HeroesAreChosenUnlockedThroughAnAdOrFragmentsAndShowTheirWayAndSkills()
    {
        PlayerSession player = Play.Boot(Save());
        player.Run("tap Canvas/adapter/hero");
        Assert.Equal("剑士", Play.Text(Hero + "Txt_NickName"));
        Assert.Equal("旋风斩", Play.Text(Hero + "Skills[0]/SkillName"));
        // Show dumps the scene as text; hero 101's life stat line must read 1200.
        Assert.Contains("num \"生命  1200\"", player.Show());

        // The archer wants an ad; after it, a tap makes it the hero in use.
        player.Run("tap " + Hero + "scrollRect/unlockShipContent/roleItemView(Clone)#2/Btn");
        Assert.True(Play.Active(Hero + "BtnAd"));
        player.Run("tap " + Hero + "BtnAd");
        Assert.False(Play.Active(Hero + "BtnAd"));
        // The ad raises the archer from status 1 to 2, and the next tap on its card makes it the
        // hero in use.
        Assert.Equal(2, RoleOf(102).status);
        player.Run("tap " + Hero + "scrollRect/unlockShipContent/roleItemView(Clone)#2/Btn");
        Assert.Equal("使用中", Play.Text(Hero + "scrollRect/unlockShipContent/roleItemView(Clone)#2/State"));
        Assert.Equal(102, Play.App.appData.userInfo.roldId);

        // Left and right step through the owned heroes, each becoming the hero in use.
        player.Run("tap " + Hero + "BtnLeft");
        Assert.Equal(101, Play.App.appData.userInfo.roldId);
        Assert.Equal("剑士", Play.Text(Hero + "Txt_NickName"));
        player.Run("tap " + Hero + "BtnRight");
        Assert.Equal(102, Play.App.appData.userInfo.roldId);
        // Moving on from hero 101 drops it from 3 back to 2, owned.
        Assert.Equal(2, RoleOf(101).status);

        // The wizard is got by signing in: its way opens the sign-in.
        player.Run("tap " + Hero + "scrollRect/lockedShipContent/roleItemView(Clone)#1/Btn");
        Assert.Equal("签到第2天解锁", Play.Text(Hero + "LocktipsBg/Txt_Lock_Desc"));
        Assert.False(Play.Active(Hero + "BtnUnLock"));
        player.Run("tap " + Hero + "BtnWay");
        Assert.True(Play.Active(Ui + "Sign(Clone)"));
        Assert.Equal(0, RoleOf(103).status);

        // The berserker's fragments are all there: unlocking spends them and moves it to the owned heroes.
        player.Run("tap " + Hero + "scrollRect/lockedShipContent/roleItemView(Clone)#2/Btn");
        Assert.Equal("5/5", Play.Text(Hero + "FragmentSlider/Txt_Fragment"));
        player.Run("tap " + Hero + "BtnUnLock");
        Assert.False(Play.Active(Hero + "BtnUnLock"));
        Assert.True(Play.Active(Hero + "scrollRect/unlockShipContent/roleItemView(Clone)#3/Btn"));
        Assert.False(Play.Active(Hero + "scrollRect/unlockShipContent/roleItemView(Clone)#3/Lock"));
        player.Run("quit");

        var saved = JsonConvert.DeserializeObject<List<RoleInfo>>(PlayerPrefs.GetString("role_info"));
        // Worked through: 101 was left at 2 after the switch, 102 ends at 3 in use, 103 stays
        // locked at 0, and 104 is 2 after its unlock, with its 5 fragments spent down to 0.
        Assert.Equal(new[] { 2, 3, 0, 2 }, saved.ConvertAll(r => r.status).ToArray());
        Assert.Equal(0, saved[3].fragment);
        Assert.Equal(102, JsonConvert.DeserializeObject<UserInfo>(PlayerPrefs.GetString("user_info")).roldId);
    }

    [Fact]
    public void OnlyOwnedHeroesCanBeUsedAndANewPlayerOwnsTheOnesWithoutCondition()
    {
        PlayerSession player = Play.Lobby();
        // A new player starts with hero 101 in use and the other three locked, and no hero of the
        // Boss career is in the list.
        Assert.Equal(new[] { 3, 0, 0, 0 }, Play.App.appData.roles.ConvertAll(r => r.status).ToArray());
        Assert.DoesNotContain(Play.App.appData.roles, r => r.config.Career == CareerType.Boss);

        // A locked hero can be looked at, not used; neither can a granted one still wanting its ad.
        player.Run("tap Canvas/adapter/hero");
        player.Run("tap " + Hero + "scrollRect/lockedShipContent/roleItemView(Clone)#1/Btn");
        Assert.Equal("弓手", Play.Text(Hero + "Txt_NickName"));
        // Set by hand so the archer is granted but still wants its ad. The right button must not
        // move onto it, so 101 stays in use.
        RoleOf(102).status = 1;
        player.Run("tap " + Hero + "scrollRect/lockedShipContent/roleItemView(Clone)#1/Btn");
        player.Run("tap " + Hero + "BtnRight");
        Assert.Equal(101, Play.App.appData.userInfo.roldId);
        Assert.Equal(1, RoleOf(102).status);

        // Closing the screen brings the shown hero back to the one in use.
        player.Run("tap " + Ui + "RoleAndEquipView(Clone)/adapter/btnClose");
        // selectRoleId is the hero on display; closing the screen sets it back to the one in use.
        Assert.Equal(101, Play.App.appData.userInfo.selectRoleId);
    }

    [Fact]
    public void EquipmentIsWornFromTheSlotOrTheDetailsFilteredAndBulkSoldForDiamonds()
    {
        PlayerSession player = Play.Boot(Save());
        player.Run("tap Canvas/adapter/equip");
        Assert.Equal("1310", Play.Text(Equip + "allZhandouli"));
        // Shown while slot 1 is empty and the bag holds helmets, and gone once one is worn.
        Assert.True(Play.Active(Equip + "equips[1]/RedPoint"));

        // The helmet slot puts on the best helmet (level 3: 90 life).
        player.Run("tap " + Equip + "equips[1]/btnEquip");
        Assert.Same(Bag("h3"), RoleOf(101).equipInfos[1].itemInfo);
        // Worked: 1310 plus the helmet's 90 gives 1400, the same 90 that takes the life stat from
        // 1200 to 1290.
        Assert.Equal("1400", Play.Text(Equip + "allZhandouli"));
        Assert.Contains("num \"生命:  1290\"", player.Show());
        Assert.False(Play.Active(Equip + "equips[1]/RedPoint"));

        // In the helmet bag, the worn one's details take it off, the other's put it on.
        player.Run("toggle " + Equip + "types/BtnHelm");
        // In the helmet list, h1 is first and h3, now worn, is second and marked in use.
        Assert.True(Play.Active(Equip + "equipContent/EquipItem(Clone)#2/use"));
        player.Run("tap " + Equip + "equipContent/EquipItem(Clone)#2/btnEquip");
        Assert.Equal("脱下", Play.Text(Des + "btnUse/Operate"));
        player.Run("tap " + Des + "btnUse");
        Assert.Null(RoleOf(101).equipInfos[1].itemInfo);
        Assert.False(Bag("h3").state);
        Assert.Equal("1310", Play.Text(Equip + "allZhandouli"));
        player.Run("tap " + Equip + "equipContent/EquipItem(Clone)#1/btnEquip");
        Assert.Equal("装备", Play.Text(Des + "btnUse/Operate"));
        player.Run("tap " + Des + "btnUse");
        Assert.True(Bag("h1").state);
        // h1 is worth 50 points: 1310 without a helmet, 1360 with it.
        Assert.Equal("1360", Play.Text(Equip + "allZhandouli"));

        // The worn weapon's details offer no taking off.
        player.Run("toggle " + Equip + "types/BtnWeapon");
        player.Run("tap " + Equip + "equipContent/EquipItem(Clone)#1/btnEquip");
        // The worn weapon's details still offer equip, and using it leaves w1 in slot 0.
        Assert.Equal("装备", Play.Text(Des + "btnUse/Operate"));
        player.Run("tap " + Des + "btnUse");
        Assert.Same(Bag("w1"), RoleOf(101).equipInfos[0].itemInfo);
        player.Run("toggle " + Equip + "types/BtnClothes");
        Assert.Equal(1, EngineLoop.FindPath(Equip + "equipContent").transform.childCount);
        Assert.Equal("item_12001", EngineLoop.FindPath(Equip + "equipContent/EquipItem(Clone)/Icon").GetComponent<UnityEngine.UI.Image>().sprite.name);

        // Bulk sale: nothing ticked is refused; quality <= 2 at level <= 1 ticks the clothes and the ring (5 each).
        player.Run("tap " + Equip + "btnSale");
        player.Run("tap " + Sale + "BtnSell");
        Assert.Equal("请先勾选物品!", Play.Text("GameApp/UI/tips"));
        Assert.Equal(100, Play.App.appData.userInfo.diamonds);
        player.Run("type " + Sale + "Dropdown_Quality 2");
        player.Run("type " + Sale + "Dropdown_Level 1");
        // The filter ticks c1 (quality 2, level 1) and j1 (quality 1, level 1) at 5 each, so the
        // total shows 10 and selling takes diamonds from 100 to 110.
        Assert.Equal("10", Play.Text(Sale + "DiamondsNum"));
        player.Run("tap " + Sale + "BtnSell");
        Assert.Equal(110, Play.App.appData.userInfo.diamonds);
        player.Run("quit");

        var saved = JsonConvert.DeserializeObject<ItemData>(PlayerPrefs.GetString("item_info")).items;
        // c1 and j1 are gone from the saved bag. The weapons, both helmets and the fragment stacks
        // remain, in their original order.
        Assert.Equal(new[] { "w1", "w2", "w3", "h1", "h3", "f1", "f3" }, saved.ConvertAll(i => i.unique).ToArray());
        Assert.Equal(110, JsonConvert.DeserializeObject<UserInfo>(PlayerPrefs.GetString("user_info")).diamonds);
    }

    [Fact]
    public void TheFightingPowerIsTheHerosOwnPlusEveryWornItemsAndSwappingGivesTheOldItemBack()
    {
        Play.Boot(Save());
        GameApp app = Play.App;
        RoleInfo hero = RoleOf(101);
        int armed = hero.fight;
        // Hero 101 wearing only w1 scores 1310, the same figure the equipment screen shows.
        Assert.Equal(1310, armed);

        new EquipOnCmd(app).Send(Bag("h3"), 101);
        new EquipOnCmd(app).Send(Bag("c1"), 101);
        Assert.Equal(armed + Bag("h3").fight + Bag("c1").fight, hero.fight);
        // Percentages count in points: the clothes' 5% block and its random 10% skill.
        Assert.Equal(15, Bag("c1").fight);
        Assert.False(Bag("w1").state);
        Assert.True(Bag("h3").state);

        // Putting on the other helmet takes the first off, in the slot and in the bag.
        new EquipOnCmd(app).Send(Bag("h1"), 101);
        Assert.False(Bag("h3").state);
        Assert.Same(Bag("h1"), hero.equipInfos[1].itemInfo);
        // The sum now uses h1 instead of h3, so h3's points leave with it.
        Assert.Equal(armed + Bag("h1").fight + Bag("c1").fight, hero.fight);
    }

    [Fact]
    public void WeaponSkinsUnlockFromFragmentsAreUsedOnTheHeroAndShowWhereFragmentsComeFrom()
    {
        PlayerSession player = Play.Boot(Save());
        player.Run("tap Canvas/adapter/weaponSkin");
        // The sword tab has a red dot because its skin has all 10 fragments; the wand tab, at 3 of
        // 10, has none.
        Assert.True(Play.Active(Skin + "toggles/toggle1/red1"));
        Assert.False(Play.Active(Skin + "toggles/toggle3/red3"));
        Assert.Equal("默认皮肤", Play.Text(Skin + "contain/itemPrefab(Clone)#1/Name"));
        Assert.True(Play.Active(Skin + "contain/itemPrefab(Clone)#1/Used"));
        Assert.Equal("10/10", Play.Text(Skin + "contain/itemPrefab(Clone)#2/fragment/fagmentProTxt"));

        player.Run("tap " + Skin + "contain/itemPrefab(Clone)#2/BtnLock");
        // Unlocking spends all 10 fragments, leaving the f1 stack at count 0, and saves the skin
        // at state 1 straight away, before any quit.
        Assert.Equal(0, Bag("f1").count);
        Assert.Equal(1, JsonConvert.DeserializeObject<WeaponSkinData>(PlayerPrefs.GetString("WeaponSkin")).weaponSkins[WeaponType.Sword][0].state);
        player.Run("tap " + Skin + "contain/itemPrefab(Clone)#2/BtnUse");
        Assert.True(Play.Active(Skin + "contain/itemPrefab(Clone)#2/Used"));
        Assert.False(Play.Active(Skin + "contain/itemPrefab(Clone)#1/Used"));
        // The hero's weapon now has the skin model as a child of weaponParent in the scene dump.
        Assert.Contains("weaponParent\n          Sword_Skin(Clone)", player.Show());
        Assert.Equal("Models/Weapons/Sword_Skin", Play.App.appData.weaponSkinData.GetUsedSkinByType(WeaponType.Sword).config.Res);

        // The wand skin: 3 of 10 fragments, no unlock, for wizards only; its way tells where fragments come from.
        player.Run("toggle " + Skin + "toggles/toggle3");
        Assert.Equal("3/10", Play.Text(Skin + "contain/itemPrefab(Clone)#1/fragment/fagmentProTxt"));
        Assert.Equal("仅限法师使用", Play.Text(Skin + "contain/itemPrefab(Clone)#1/LimitContain/CareerLimit"));
        // With 3 of 10 fragments the unlock tap fails, and the command's answer starts with error.
        Assert.StartsWith("error:", player.Run("tap " + Skin + "contain/itemPrefab(Clone)#1/BtnLock"));
        player.Run("tap " + Skin + "contain/itemPrefab(Clone)#1/BtnWay");
        Assert.Equal("转盘和商店获得碎片", Play.Text("GameApp/UI/tips"));
        player.Run("quit");

        var saved = JsonConvert.DeserializeObject<WeaponSkinData>(PlayerPrefs.GetString("WeaponSkin"));
        // The used sword skin is saved at state 2. The wand skin stays at 0, and its 3 fragments
        // are kept.
        Assert.Equal(2, saved.weaponSkins[WeaponType.Sword][0].state);
        Assert.Equal(0, saved.weaponSkins[WeaponType.Wand][0].state);
        Assert.Equal(3, JsonConvert.DeserializeObject<ItemData>(PlayerPrefs.GetString("item_info")).items.Find(i => i.unique == "f3").count);
    }

    [Fact]
    public void ASavedSkinThatTheSkinTableNoLongerHasIsDroppedAndTheOthersLoad()
    {
        var prefs = Save();
        // The saved sword list names 30009, which the skin table no longer has, as used, next to
        // 30001 at state 1.
        prefs["WeaponSkin"] = "{\"weaponSkins\":{\"Sword\":[{\"ID\":30009,\"state\":2},{\"ID\":30001,\"state\":1}]}}";
        PlayerSession player = Play.Boot(prefs);
        player.Run("tap Canvas/adapter/weaponSkin");
        Assert.Equal("烈焰之剑", Play.Text(Skin + "contain/itemPrefab(Clone)#2/Name"));
        List<WeaponSkinInfo> swords = Play.App.appData.weaponSkinData.weaponSkins[WeaponType.Sword];
        // Only 30001 survives the load, still at state 1, and the screen's second sword card shows
        // its name.
        Assert.Equal(new[] { 30001 }, swords.ConvertAll(s => s.ID));
        Assert.Equal(1, swords[0].state);
    }

    [Fact]
    public void ASkinIsNewOnlyWhileLockedWithEnoughFragmentsAndOnlyAUsedSkinDressesTheWeapon()
    {
        Play.Boot(Save());
        WeaponSkinData skins = Play.App.appData.weaponSkinData;
        ItemData bag = Play.App.appData.itemData;
        // At state 0 with 10 of 10 fragments, the sword skin counts as new while the wand skin
        // with 3 does not. No sword skin is used yet.
        Assert.True(skins.HasNewSkin(WeaponType.Sword, bag));
        Assert.False(skins.HasNewSkin(WeaponType.Wand, bag));
        Assert.False(skins.HasNewSkin(WeaponType.Arch, bag));
        Assert.Null(skins.GetUsedSkinByType(WeaponType.Sword));

        // State 1 stops the sword skin counting as new, yet it still does not dress the weapon;
        // only state 2 does.
        skins.weaponSkins[WeaponType.Sword][0].state = 1;
        Assert.False(skins.HasNewSkin(WeaponType.Sword, bag));
        Assert.Null(skins.GetUsedSkinByType(WeaponType.Sword));
        // Raising the wand fragments to 10 while that skin is still locked makes it count as new.
        Bag("f3").count = 10;
        Assert.True(skins.HasNewSkin(WeaponType.Wand, bag));
    }
}
