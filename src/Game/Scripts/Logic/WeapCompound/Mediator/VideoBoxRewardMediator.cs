/*
 * Shows a popup that grants a weapon for watching a rewarded video. DoInit takes the tapped slot
 * from the system data and wires both buttons. DoStart then swaps in a fresh slot holding an equip
 * item two levels below the merge level, and fills in its icon, name and description. A finished
 * ad commits that slot, sends it through MergeUpCmd, flags the video box for refresh and closes
 * the popup. The close button only removes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;
using System.Linq;

public class VideoBoxRewardMediator : BaseMediator
{
    [SerializeField]
    private Text DescTxt;
    [SerializeField]
    private GameObject content;

    [SerializeField]
    private Button btnGetReward;
    [SerializeField]
    private Button btnClose;

    [SerializeField]
    private Text TxtContinue;
    [SerializeField]
    private Image ImgWeapon;
    [SerializeField]
    private Text TxtweaponName;
    private SlotInfo _slotInfo;
    public override IPromise DoInit()
    {
        // Supplied by VideoBoxRewardSystem through AddSystemData. setData keeps only its index.
        _slotInfo = (SlotInfo)systemData;
        app.touchSystem.Regist(btnGetReward, OnBtnGetRewardClick);
        app.touchSystem.Regist(btnClose, OnBtnCloseClick);

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        setData(_slotInfo);
        UpdateUI();
        return base.DoStart();
    }

    public void setData(SlotInfo slotInfo)
    {
        SlotInfo newSlotInfo = new SlotInfo();
        newSlotInfo.index = slotInfo.index;

        int itemId;
        // Item IDs are 10000 plus the weapon level, so MergeLevel 12 gives item 10010, a level-10
        // weapon.
        itemId = app.appData.mergeData.MergeLevel - 2 + 10000;


        var propItemInfo = new PropItemInfo(ItemType.Equip, itemId, 1);

        newSlotInfo.propItemInfo = propItemInfo;

        ItemConfig item = app.configData.itemConfig[newSlotInfo.propItemInfo.PropId];
        newSlotInfo.propItemInfo.PropId = itemId;
        newSlotInfo.propItemInfo.config = app.configData.itemConfig[newSlotInfo.propItemInfo.PropId];

        newSlotInfo.time = 0;

        // The reward handler commits and sends this field, so it must point at the new slot and
        // not the tapped one.
        _slotInfo = newSlotInfo;

        // The weapon item is created only when the player owns none with this ID.
        if (app.appData.itemData.GetWeaponById(newSlotInfo.propItemInfo.PropId) == null)
        {
            ItemUtils.CreateItem(app, newSlotInfo.propItemInfo.PropId, 1, 0, 0);

        }

       

        item = app.configData.itemConfig.Values.ToList().Find(obj => { return obj.ID == newSlotInfo.propItemInfo.PropId; });

        ImgWeapon.sprite = app.assetSystem.LoadItemIconAsset(item.Icon);
        TxtweaponName.text = item.Name;
    }
    private void OnBtnGetRewardClick()
    {
        app.adSystem.PlayRewardedVideoAd(GoodsType.Diamond, (isOver, adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.ExtraRequest("100015", "1");
                _slotInfo.commit();
                new MergeUpCmd(app).Send(_slotInfo, false);

                app.appData.mergeData.isRefreshVideoBox = true;
                stage.RemoveBean(system);
            }
        });
    }
    private void OnBtnCloseClick()
    {

        stage.RemoveBean(system);
    }

    private void UpdateUI()
    {
        // The level is read back out of the ID: item 10010 displays 10.
        DescTxt.text = $"立即获得一把<size=55><color=#FFCE2A>{_slotInfo.propItemInfo.PropId - 10000}</color></size>级武器";
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);

        return base.DoStop();
    }
}
