/*
 * Runs a popup that upgrades one slot's item in place. DoInit takes the SlotInfo passed in as
 * systemData and binds the two buttons, and DoStart then fills the view before UpdateUI formats
 * the description. setData already rewrites the shared slot to the level two below MergeLevel. The
 * ad-gated button sends that result, and the plain button first lowers it to four below
 * MergeLevel.
 */
using RSG;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;

public class CompoundUpMediator : BaseMediator
{
    [SerializeField]
    private Text DescTxt;
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private Button btnUp;
    [SerializeField]
    private Button btnContinue;

    [SerializeField]
    private  Text TxtContinue;

    [SerializeField]
    private Image ImgWeapon0;
    [SerializeField]
    private Image ImgWeapon1;

    [SerializeField]
    private Image ImgWeapon2;
    [SerializeField]
    private  Text TxtweaponName0;
    [SerializeField]
    private  Text TxtweaponName1;
    [SerializeField]
    private  Text TxtweaponName2;
    private SlotInfo _slotInfo;

    public override IPromise DoInit()
    {
        _slotInfo = (SlotInfo)systemData;
        app.touchSystem.Regist(btnUp, OnBtnUpClick);
        app.touchSystem.Regist(btnContinue, OnBtnContinueClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Must run before UpdateUI, because it replaces _slotInfo and its PropId, which the
        // description reads.
        setData(_slotInfo);
        UpdateUI();
        return base.DoStart();
    }

    public void setData(SlotInfo slotInfo)
    {
        // Fetched from the shared MergeData list by index, so the edits below change the live
        // slot, not just the object handed in.
        SlotInfo _target = app.appData.mergeData.slots[slotInfo.index];
        ItemConfig itemConfigOld = app.configData.itemConfig[_target.propItemInfo.PropId];
        ImgWeapon0.sprite  = app.assetSystem.LoadItemIconAsset(itemConfigOld.Icon);
        TxtweaponName0.text  = itemConfigOld.Name;
        // Example: with MergeLevel 12 the item becomes id 10010, shown as level 10; the config is
        // then refreshed to match the new id.
        _target.propItemInfo.PropId = app.appData.mergeData.MergeLevel - 2 + 10000;
        _target.propItemInfo.config = app.configData.itemConfig[_target.propItemInfo.PropId];
        _target.time = 0;
        _slotInfo = _target;
        //计算最新
        ItemInfo itemInfo = app.appData.itemData.GetWeaponById(_target.propItemInfo.PropId);
        if (itemInfo == null)
        {
            itemInfo = ItemUtils.CreateItem(app, _target.propItemInfo.PropId, 1, 0, 0);
        }

        ItemConfig itemConfigTemp = app.configData.itemConfig.Values.ToList().Find(
            (item) => { return item.ID == _target.propItemInfo.PropId; });
        ImgWeapon1.sprite =  app.assetSystem.LoadItemIconAsset(itemInfo.config.Icon);
        ImgWeapon2.sprite =  app.assetSystem.LoadItemIconAsset(itemInfo.config.Icon);
        TxtweaponName1.text= itemInfo.config.Name;
        TxtweaponName2.text= itemInfo.config.Name;
    }

    void OnBtnUpClick()
    {
        // The upgrade is sent only when the rewarded ad reports it finished; otherwise the popup
        // stays open.
        app.adSystem.PlayRewardedVideoAd(ADPosType.MergeUp,(isOver,adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.ExtraRequest("13003","1");
                new MergeUpCmd(app).Send(_slotInfo,true);
                stage.RemoveBean(system);
            }
        });
    }

    void OnBtnContinueClick()
    {
        // Example: with MergeLevel 12 this sets id 10008, two levels below what setData chose; the
        // command is sent with false instead of true.
        _slotInfo.propItemInfo.PropId = app.appData.mergeData.MergeLevel - 4 + 10000;
        _slotInfo.propItemInfo.config = app.configData.itemConfig[_slotInfo.propItemInfo.PropId];
        _slotInfo.time = 0;
        new MergeUpCmd(app).Send(_slotInfo,false);
        stage.RemoveBean(system);
        app.cpsSystem.EventRequest("13002","1");
    }
    void UpdateUI()
    {
        // The level number is PropId minus 10000, for example 10010 gives 10.
        DescTxt.text =   string.Format("立即获得两把<size=55><color=#FFCE2A>{0}</color></size>级武器",_slotInfo.propItemInfo.PropId-10000);
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

}
