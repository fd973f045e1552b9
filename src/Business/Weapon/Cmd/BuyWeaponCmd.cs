/*
 * Buys a weapon by item ID and places it on the merge board; args are the item ID and whether to
 * pay in diamonds. The first purchase of an ID creates the inventory item. The price is then
 * charged, the buy count is raised, and the weapon is put into the slot returned by GetEmptySlot.
 * The promise resolves with the ItemInfo at once, without waiting for the user save to finish.
 */
using RSG;
using System;
using System.Numerics;

public class BuyWeaponCmd : MsgCmd
{
    public BuyWeaponCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new System.NotImplementedException();
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        int itemId = (int)args[0];//装备ID
        bool isBuyByDiamond = (bool)args[1];
        Promise<object> promise = new Promise<object>();
       ItemInfo itemInfo = app.appData.itemData.items.Find(item => item.config.ID == itemId);//装备
        if (itemInfo == null)//为空则新建
        {
            itemInfo = ItemUtils.CreateItem(app, itemId, 1, 0, 0);
            SkillUtils.InitItemSkills(app, itemInfo);
            AttributeUtils.RefreshSingleAttribute(itemInfo);
            app.appData.itemData.AddItem(itemInfo);
            app.appData.itemData.commit();
            new SaveItemInfoCmd(app).Send();
        }
        if (isBuyByDiamond)
        {
            // The diamond price takes a discount percentage from game config entry 36. The gold
            // price comes from GetCurrentPrice and is subtracted as a BigInteger because coin is
            // stored as a decimal string, so "5000" minus 1200 becomes "3800".
            int discountPercent = app.configData.gameConfig[36].Value;
            app.appData.userInfo.diamonds -= app.appData.mergeData.GetDiamondPrice(itemInfo.ID, itemInfo.config.Diamond, discountPercent);
        }
        else
        {
            app.appData.userInfo.coin = (System.Numerics.BigInteger.Parse(app.appData.userInfo.coin) - app.appData.mergeData.GetCurrentPrice(itemInfo.ID, itemInfo.config.Gold)).ToString();
        }

        app.appData.userInfo.commit();
        app.appData.mergeData.ChangeBuyCount(itemInfo.ID);
        app.appData.mergeData.commit();
        SlotInfo slotInfo = app.appData.mergeData.GetEmptySlot();
        slotInfo.propItemInfo = new PropItemInfo(ItemType.Equip, itemInfo.ID, 1);
        slotInfo.propItemInfo.config = itemInfo.config;
        slotInfo.time = 0;
        slotInfo.commit();
        new SaveMergeCmd(app).Send();

        new SaveUserInfoCmd(app).Send().Then(res =>
            {
                app.appData.userInfo.commit();
            });
        promise.Resolve(itemInfo);
        return promise;
    }
}
