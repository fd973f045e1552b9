/*
 * Runs the merge board's timers through secondUpdate. Each call advances every slot's timer and
 * pays coin for weapons whose timer has reached the interval. It may then drop a weapon box and a
 * video box into empty slots. The interval is read from game config entry 38 at construction. Send
 * and frameUpdate do nothing, so all the work happens in secondUpdate.
 */
using RSG;
using System;
using System.Numerics;

public class RefreshWeaponIncomeCmd : MsgCmd, UpdateAble
{
    public RefreshWeaponIncomeCmd(GameApp _app):base(_app)
    {
        timeInterval=app.configData.gameConfig[38].Value;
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
        return null;
    }

    public void frameUpdate(float delta)
    {
    }
    static int INTERVAL_VIDEO_TIME=60;
    float timeInterval;
    int refreshTime=0;
    int index = 0;
    int refreshVideoBoxTime=0;
    int video_index = 0;
    /// <summary>
    /// Call counts at which a box can appear; after each drop, Random.Range(0, 4) picks the next
    /// entry, from 0 to 3.
    /// </summary>
    int[] timesList = new int[] { 90, 120, 150, 180 };
    int[] videotimesList = new int[] { 75,105, 135, 165 };
    bool isChange = false;
    public void secondUpdate()
    {
        isChange = false;
        app.appData.mergeData.slots.ForEach(slot =>
        {
            slot.time++;
            // Example: with an interval of 5, a weapon slot pays its ProduceGold on every fifth
            // call, added to the coin string as a BigInteger. Empty and non-weapon slots still
            // advance their timer but never pay.
            if (slot.propItemInfo != null && slot.propItemInfo.config.EquipType == EquipType.Weapon && slot.time >= timeInterval)
            {
                isChange = true;
                slot.time = 0;
                BigInteger addCoinNum = BigInteger.Parse(slot.propItemInfo.config.ProduceGold);
                 app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + addCoinNum).ToString();//金币配置
                app.appData.userInfo.commit();
                slot.ShowInCome(addCoinNum);
                slot.commit();
            }
        });
        refreshDropBox();
        refreshVideoBox();
        // User info is saved at most once per call, however many slots paid.
        if (isChange)
        {
            new SaveUserInfoCmd(app).Send();
        }
    }

    void refreshDropBox()
    {
        refreshTime++;
        // A drop needs an empty slot, MergeLevel 5 or more, no battle scene, and the counter
        // exactly at the chosen time. With index 1, a box appears on the 120th call; if a
        // condition fails then, the counter runs past 180, resets to 0 and tries again at 120.
        if (app.appData.mergeData.GetEmptySlot() != null && app.appData.mergeData.MergeLevel >= 5 && !app.appData.mergeData.isInBattleSence &&refreshTime == timesList[index])
        {
            // At most two weapon boxes can sit on the board; when two already exist, the counter
            // and index are left unchanged.
            if (app.appData.mergeData.slots.FindAll(slot => slot.propItemInfo != null && slot.propItemInfo.config.Type == ItemType.Weapon_Box).Count <2)
            {
                SlotInfo emptySlot = app.appData.mergeData.GetEmptySlot();
                index = UnityEngine.Random.Range(0, 4);
                refreshTime = 0;
                emptySlot.propItemInfo = new PropItemInfo(ItemType.Weapon_Box,20004,1);
                emptySlot.propItemInfo.config = app.configData.itemConfig[emptySlot.propItemInfo.PropId];
                emptySlot.commit();
                new SaveMergeCmd(app).Send();
            }
        }
        if (refreshTime > timesList[3])
        {
            refreshTime = 0;
        }
    }

    void refreshVideoBox()
    {
        refreshVideoBoxTime++;
        // Follows the same scheme as refreshDropBox, using videotimesList, item 20003 and a
        // two-box cap on Solid_Box items; a drop also clears isRefreshVideoBox.
        if(app.appData.mergeData.GetEmptySlot() != null&& app.appData.mergeData.MergeLevel >= 5 && !app.appData.mergeData.isInBattleSence && refreshVideoBoxTime == videotimesList[video_index])
        {
            if (app.appData.mergeData.slots.FindAll(slot => slot.propItemInfo != null && slot.propItemInfo.config.Type == ItemType.Solid_Box).Count < 2)
            {
                SlotInfo emptySlot = app.appData.mergeData.GetEmptySlot();
                video_index = UnityEngine.Random.Range(0, 4);
                refreshVideoBoxTime = 0;
                PropItemInfo prop = new PropItemInfo(ItemType.Solid_Box, 20003, 1);
                emptySlot.propItemInfo = prop;
                emptySlot.propItemInfo.config = app.configData.itemConfig[emptySlot.propItemInfo.PropId];
                emptySlot.commit();
                app.appData.mergeData.isRefreshVideoBox = false;
                new SaveMergeCmd(app).Send();
            }
        }
        if (refreshVideoBoxTime > videotimesList[3])
        {
            refreshVideoBoxTime = 0;
        }
    }


}
