/*
 * Popup offering newbie equipment. DoInit reads the item config whose ID is 1020 plus
 * userInfo.newbieEquipTime. It fills one slot per box ID in that item's Param with the first box
 * entry's quality art and item icon, then sets the description sprite and title. Close removes the
 * system from the stage. The main button plays rewarded ad 4 and, only when it finishes, runs
 * GetNewbieEquipCmd, opens RewardSystem with the result and removes this system. DoStop destroys
 * the view.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using LuaInterface;
using Newtonsoft.Json;
using Spine;
using System.Numerics;
using Spine.Unity;
using Dreamteck.Splines.Primitives;

public class NewbieEquipMediator : BaseMediator {
    public Text Title;
    public Image Desc;
    public List<NewbieItemMediator> list;
    public Button BtnNormal;
    public Button BtnClose;

    public override IPromise DoInit () {
        app.touchSystem.Regist(BtnNormal, BtnNormalClick);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);
        // For example, newbieEquipTime 2 reads item config 1022 and loads the description sprite
        // "desc_2".
        ItemConfig itemConfig = app.configData.itemConfig[1020 + app.appData.userInfo.newbieEquipTime];
        for (int i = 0; i < list.Count; i++) {
            if (itemConfig.Param.Count > i) {
                // Each Param value is a box ID; only the box's first BoxConfig is shown.
                List<BoxConfig> boxs = app.configData.boxByBoxIdConfigs[itemConfig.Param[i]];
                ItemConfig config = app.configData.itemConfig[boxs[0].ItemId];
                list[i].QualityBG.sprite = app.assetSystem.LoadItemQualityBgAsset(boxs[0].Quality);
                list[i].QualityName.sprite = app.assetSystem.LoadItemQualityAsset(boxs[0].Quality);
                list[i].Icon.sprite = app.assetSystem.LoadItemIconAsset(config.Icon);
                list[i].gameObject.SetActive(true);
            } else {
                // Slots beyond Param's length are hidden; for example, 3 params and 4 slots hide
                // the last slot.
                list[i].gameObject.SetActive(false);
            }
        }
        Desc.sprite = app.assetSystem.loadNewbieEquipAsset($"desc_{app.appData.userInfo.newbieEquipTime}");
        Title.text = itemConfig.Name;
        return base.DoInit();
    }

    public override IPromise DoStart () {
        app.cpsSystem.EventRequest("100012","1");
        return base.DoStart();
    }

    public override IPromise DoStop () {
        Destroy(this.gameObject);
        return base.DoStop(); 
    }


    // 点击 关闭 按钮 
    private void BtnCloseClick () {
        stage.RemoveBean(this.system);
    }

    private void BtnNormalClick () {
        app.adSystem.PlayRewardedVideoAd(4, (isOver, adType) => {
            // If the ad is not finished, nothing happens and the popup stays open.
            if (isOver) {
                app.cpsSystem.ExtraRequest("100013","1");
                new GetNewbieEquipCmd(app).Send().Then((rewardData) => {
                    // The reward view is added before this system is removed, using the data that
                    // GetNewbieEquipCmd resolved with.
                    stage.AddSystem(new RewardSystem(rewardData as RewardData));
                    stage.RemoveBean(this.system);
                });
            }
        });
    }
}
