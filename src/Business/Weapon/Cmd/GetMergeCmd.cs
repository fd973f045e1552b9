/*
 * Loads the merge board from the local storage key "merge_info", or builds a new board when
 * nothing is stored. On a loaded board, each occupied slot's config is looked up again from
 * itemConfig by PropId, and isInNewWeaponShow is cleared. A new board gets twelve slots, with
 * indices 8 to 11 holding lock items. It also gets the starting weapon 10001, which is created in
 * the inventory if missing, placed in an empty slot and saved. Both paths end with a log line and
 * a cpsSystem event request.
 */
using RSG;
using System;
using System.Numerics;
using Newtonsoft.Json;

public class GetMergeCmd : MsgCmd
{
    public GetMergeCmd(GameApp _app) : base(_app)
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
        Promise<object> promise = new Promise<object>();      
        string json = app.localStorageSystem.GetString("merge_info");
        if (!string.IsNullOrEmpty(json))
        {
            app.appData.mergeData = JsonConvert.DeserializeObject<MergeData>(json);
            app.appData.mergeData.isInNewWeaponShow = false;
            for (int i = 0; i < app.appData.mergeData.slots.Count; i++)
            {
                SlotInfo slotInfo = app.appData.mergeData.slots[i];
                if (slotInfo.propItemInfo != null)
                {
                    // Slot items are tied to configs only through PropId, so every stored PropId
                    // must exist in itemConfig.
                    slotInfo.propItemInfo.config = app.configData.itemConfig[slotInfo.propItemInfo.PropId];
                }
            }
        }
        else
        {
            app.appData.mergeData = new MergeData();
            app.appData.mergeData.UnlockId = 10001;
            app.appData.mergeData.MergeLevel = 1;
            // unlockIndex 8 matches the first locked slot created below.
            app.appData.mergeData.unlockIndex = 8;
            for (int i = 0; i < 12; i++)
            {
                SlotInfo slot = new SlotInfo();
                slot.index = i;               
                app.appData.mergeData.slots.Add(slot);
                // Example: i = 9 gets a Merge_Lock item with PropId 20005, while slots 0 to 7 stay
                // empty until the starting weapon is placed.
                if (i >= 8)
                {
                    slot.propItemInfo = new PropItemInfo(ItemType.Merge_Lock, 20005, 1);
                    slot.propItemInfo.config = app.configData.itemConfig[slot.propItemInfo.PropId];
                }
            }
            ItemInfo itemInfo = app.appData.itemData.items.Find(item => item.config.ID == 10001);
            if (itemInfo == null)
            {
                //addRookieWeapon
                itemInfo = ItemUtils.CreateItem(app, 10001, 1, 0, 0);
                SkillUtils.InitItemSkills(app, itemInfo);
                AttributeUtils.RefreshSingleAttribute(itemInfo);
                app.appData.itemData.AddItem(itemInfo);
                app.appData.itemData.commit();
                new SaveItemInfoCmd(app).Send();
            }

            SlotInfo slotInfo = app.appData.mergeData.GetEmptySlot();
            slotInfo.propItemInfo = new PropItemInfo(ItemType.Equip, itemInfo.ID, 1);
            slotInfo.propItemInfo.config = itemInfo.config;
            slotInfo.time = 0;
            slotInfo.commit();
            new SaveMergeCmd(app).Send();
        }
        AppLog.Log.Invoke("加载合成数据");
        app.cpsSystem.EventRequest("2004", "1");

        promise.Resolve(null);
        return promise;
    }

}
