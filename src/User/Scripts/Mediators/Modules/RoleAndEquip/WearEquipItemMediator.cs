/*
 * Shows one equipment slot of the current role and flags a better item when one exists.
 * OnEquipChange runs from SetEquipData and on every item-change event. It finds the highest-fight
 * equipment for the slot's type and the role's career, and keeps it in newItem when it beats what
 * is worn. It then redraws the red point, button sprite, icon, level and quality. A click equips
 * newItem if there is one; otherwise it opens a description window for the worn item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WearEquipItemMediator : BaseMediator
{
    public Button btnEquip;
    public Image Icon;
    public Image img_bg;
    public Image Quality;
    public Image RedPoint;
    [SerializeField] private Text lvTxt;
    /// <summary>
    /// Set by SetEquipData, which must run before any item-change event reaches OnEquipChange,
    /// since that method reads equipInfo.pos.
    /// </summary>
    private EquipInfo equipInfo;
    /// <summary>
    /// Best candidate from the last refresh, or null when nothing beats the worn item.
    /// </summary>
    private ItemInfo newItem;
    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(btnEquip, onEquipClick);
        app.appData.itemData.regist("item-change", OnEquipChange);

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        app.appData.itemData.unregist("item-change", OnEquipChange);
        equipInfo = null;
        return base.DoStop();
    }

    public void SetEquipData(EquipInfo equipInfo)
    {
        this.equipInfo = equipInfo;
        OnEquipChange(null);
    }

    private void OnEquipChange(object[] args)
    {
        newItem = null;

        RoleInfo role = app.appData.roles.Find(r=>r.roleId==app.appData.userInfo.roldId);
        EquipType type = EquipInfo.GetTypeByPos(equipInfo.pos);

        List<ItemInfo> targetItems = app.appData.itemData.GetEquipByTypeAndCareer(type, role.config.Career);
        // Sorts highest fight first: fights 120, 80 and 150 become 150, 120 and 80.
        targetItems.Sort((a,b)=>b.fight-a.fight);
        if (targetItems.Count>0)
        {
            // An empty slot takes any candidate, but a filled slot only takes a strictly higher
            // fight. So 150 replaces 130, while a tie leaves newItem null and the red point off.
            if(equipInfo.itemInfo==null || equipInfo.itemInfo.fight< targetItems[0].fight)
            {
                newItem = targetItems[0];
            }
        }
        RedPoint.gameObject.SetActive(newItem != null);

        string spriteName = newItem != null ? "no_light" : "no";
        btnEquip.GetComponent<Image>().sprite = app.assetSystem.LoadRoleAndEquipSpriteAsset(spriteName);

        if (equipInfo.itemInfo != null && equipInfo.itemInfo.config !=null)
        {
            
            img_bg.gameObject.SetActive(true);
            Icon.gameObject.SetActive(true);
            Quality.gameObject.SetActive(true);
            // Level text appears only for non-weapons with a level above 0.
            if (equipInfo.itemInfo.config != null && equipInfo.itemInfo.config.EquipType != EquipType.Weapon && equipInfo.itemInfo.level>0)
                lvTxt.text = equipInfo.itemInfo.level+"级";
            else
                lvTxt.text = "";
            Icon.sprite = app.assetSystem.LoadItemIconAsset(equipInfo.itemInfo.config.Icon);
            Icon.SetNativeSize();
            // A quality of 0 or below falls back to the quality 1 art.
            if (equipInfo.itemInfo.quality > 0)
            {
                img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(equipInfo.itemInfo.quality);
                Quality.sprite = app.assetSystem.LoadItemQualityAsset(equipInfo.itemInfo.quality);
            }
            else
            {
                img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(1);
                Quality.sprite = app.assetSystem.LoadItemQualityAsset(1);
            }
                

        }
        else
        {
            img_bg.gameObject.SetActive(false);
            Quality.gameObject.SetActive(false);
            Icon.gameObject.SetActive(false);
            lvTxt.text = "";
        }
            
    }


    private void onEquipClick()
    {
        // When guide step 9 is active, this click closes that step before acting.
        if (app.appData.guideData.isInStep(9))
        {
            app.appData.guideData.closeIndex = 9;
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("19", "1");
        }
        if (newItem!=null)
        {
            new EquipOnCmd(app).Send(newItem, app.appData.userInfo.roldId);
        }
        else
        {
            // An empty slot with no better item does nothing.
            if(equipInfo.itemInfo==null)
            {
                return;
            }
            GameObject winEquipDes = GameObject.Instantiate(app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/WinEquipDes"));
            app.layerSystem.addToUILayer(winEquipDes.GetComponent<RectTransform>());

            EquipDesMediator mediator = winEquipDes.GetComponent<EquipDesMediator>();

            mediator.itemInfo = equipInfo.itemInfo;
            system.AddMediator(mediator);
        }
        


    }
}
