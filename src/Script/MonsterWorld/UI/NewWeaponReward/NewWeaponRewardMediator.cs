/*
 * Runs the popup shown when a level-up merge produces a new item. setData raises the slot's id by
 * one, draws a random diamond multiplier and plays a merge animation from two copies of the
 * previous item. The ad-gated button grants the multiplied diamonds and the other grants the base
 * amount. Both save the user info, then UpWeaponGrade clears the popup flag, sends MergeUpCmd and
 * closes.
 */
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class NewWeaponRewardMediator : BaseMediator
{
    [SerializeField]
    private Text PropName;

    [SerializeField]
    private GameObject content;

    [SerializeField]
    private Button btnDouble;

    [SerializeField]
    private Button btnContinue;

    [SerializeField]
    private GameObject ImgWeapon;

    public UnityArmatureComponent lightArmature;

    [SerializeField]
    private Text RewardNum;

    private SlotInfo _slotInfo;
    [SerializeField]
    private Text rateTxt;
    [SerializeField] 
    private Animation mergeAnim;
    [SerializeField]
    private GameObject mergeDragonNode;

    [SerializeField]
    private UnityArmatureComponent mergeDragon;

    [SerializeField]
    private GameObject mergeNode;
    [SerializeField]
    private Image source;
    [SerializeField]
    private Image target;
    [SerializeField]
    private Image result;
    
    //全局倍数
    private int _rate = 3;

    public override IPromise DoInit()
    {
        _slotInfo = (SlotInfo)systemData;
        app.touchSystem.Regist(btnDouble, OnBtnUpClick);
        app.touchSystem.Regist(btnContinue, OnBtnContinueClick);
        ImgWeapon.SetActive(false);
        result.gameObject.SetActive(false);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Runs first, so the id read next is the raised one. Example: the new id 10006 sends event
        // "7405".
        setData(_slotInfo);
        ItemConfig weapon = app.configData.itemConfig[_slotInfo.propItemInfo.PropId];
        app.cpsSystem.EventRequest((7399 + weapon.ID - 10000).ToString(),"1");
        return base.DoStart();
    }

    public void setData(SlotInfo slotInfo)
    {
        // Taken from the shared slot list by index, so the id increase changes live game state.
        SlotInfo _target = app.appData.mergeData.slots[slotInfo.index];
        _target.propItemInfo.PropId += 1;
        _target.propItemInfo.config = app.configData.itemConfig[_target.propItemInfo.PropId];
        //计算最新
        ItemConfig weapon = app.configData.itemConfig[_target.propItemInfo.PropId];
        _target.time = 0;
        _slotInfo = _target;
        
        
        // Example: rate 5 with RewardDiamond 20 gives 100 diamonds through the ad button and 20
        // through continue.
        _rate = Utils.CountRoundRandom(3, 7);
        rateTxt.text = _rate+"倍钻石";
        PropName.text = weapon.Name;
        RewardNum.text = weapon.RewardDiamond.ToString();

        // Both merge images show the previous id's icon, the two items being combined into the new
        // one.
        source.sprite = app.assetSystem.LoadItemIconAsset(app.configData.itemConfig[_target.propItemInfo.PropId - 1].Icon);
        target.sprite = app.assetSystem.LoadItemIconAsset(app.configData.itemConfig[_target.propItemInfo.PropId - 1].Icon);
        
        mergeNode.SetActive(true);
        // Removing before adding keeps a repeated setData from attaching the handler twice.
        lightArmature.RemoveEventListener(EventObject.COMPLETE, OnLightAnimationEventHandler);
        lightArmature.AddEventListener(EventObject.COMPLETE, OnLightAnimationEventHandler);

        mergeAnim.Play();
        // The second animation stage starts after 0.1 seconds; DoStop's CancelInvoke stops it from
        // running after close.
        Invoke(nameof(OnAnimationComplete),0.1f);
        app.audioSystem.PlaySound(SoundDefine.SFX_Reward);

    }

    void OnBtnUpClick()
    {
        app.adSystem.PlayRewardedVideoAd(ADPosType.MergeUp,(isOver, adType) =>
        {
            if (isOver)
            {
                ItemConfig weapon = app.configData.itemConfig[_slotInfo.propItemInfo.PropId];
                app.cpsSystem.ExtraRequest("60001","1");
                // Same id offset scheme as DoStart with a different base, for example id 10006
                // gives "7305".
                app.cpsSystem.ExtraRequest((7299 + weapon.ID - 10000).ToString(),"1");
                app.appData.userInfo.diamonds += (_rate * weapon.RewardDiamond);
                // Observers are notified only once saving completes; the popup closes at once
                // without waiting.
                new SaveUserInfoCmd(app).Send().Then(v =>
                {
                    app.appData.userInfo.commit();
                });
                UpWeaponGrade();
                reportEvent(weapon);
            }
        });
    }

    void OnBtnContinueClick()
    {
        ItemConfig weapon = app.configData.itemConfig[_slotInfo.propItemInfo.PropId];
        app.appData.userInfo.diamonds += weapon.RewardDiamond;
        new SaveUserInfoCmd(app).Send().Then(v =>
        {
            app.appData.userInfo.commit();
        });
        UpWeaponGrade();
        reportEvent(weapon);
        app.cpsSystem.EventRequest((7299 + weapon.ID - 10000).ToString(),"1");
    }

    private void reportEvent(ItemConfig weapon)
    {
        // Only levels 1 to 7 are reported, for example id 10003 sends "weapon_lv3".
        if (weapon.ID - 10000 <= 7)
        {
            app.platformSystem.reportEvent("weapon_lv" + (weapon.ID - 10000));
        }
    }
    void UpWeaponGrade()
    {
        app.appData.mergeData.isInNewWeaponShow = false;
        // Assigning the value to itself only raises UNLOCK_INDEX_CHANGE so listeners recheck locks
        // after the new level.
        app.appData.mergeData.unlockIndex = app.appData.mergeData.unlockIndex;
        app.appData.mergeData.commit();
        new MergeUpCmd(app).Send(_slotInfo,false);
        stage.RemoveBean(system);
    }

    public override IPromise DoStop()
    {
        CancelInvoke();
        // While the guide's close index is 5 or less, closing this popup moves the guide on to
        // step 6.
        if (app.appData.guideData.closeIndex <= 5)
        {
            app.appData.guideData.guideIndex = 6;
            app.appData.guideData.commit();
        }
        Destroy(gameObject);
        return base.DoStop();
    }

    public void OnAnimationComplete()
    {
        ImgWeapon.SetActive(true);
        // The light plays "start" once; its COMPLETE handler then switches it to "wait".
        lightArmature.animation.Play("start",1);
        mergeDragon.AddDBEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
        mergeDragon.animation.GotoAndPlayByTime("shang", 0, 1);
        mergeDragonNode.SetActive(true);
    }

    private void OnAnimationEventHandler(string type, EventObject obj)
    {
        // Unlike MergeEffectMediator, this only rewinds and hides the effect; the popup stays
        // until a button closes it.
        if (obj.name == "end")
        {
            mergeDragon.animation.GotoAndStopByTime("shang", 0);
            mergeDragon.RemoveDBEventListener(EventObject.FRAME_EVENT, OnAnimationEventHandler);
            mergeDragonNode.SetActive(false);
            mergeNode.SetActive(false);
        }
    }

    private void OnLightAnimationEventHandler(string type, EventObject obj)
    {
        lightArmature.animation.Play("wait",-1);
    }
}
