/*
 * Popup for offline earnings with a shrinking multiplier. DoInit shows offLineCoin and
 * offLineDiamond, hiding the diamond row at zero, shows the multiplier sprite for 6 and hides the
 * normal button. While registered with updateSystem, secondUpdate lowers the multiplier every two
 * seconds until it reaches 2. The double button plays a rewarded ad and, when it finishes, grants
 * both amounts times the current multiplier. The normal button grants them once. Both paths zero
 * the offline amounts, commit userInfo and remove the system.
 */
using RSG;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using LuaInterface;
using Newtonsoft.Json;
using Spine;
using System.Numerics;
using Spine.Unity;
using Dreamteck.Splines.Primitives;

public class OfflineMediator : BaseMediator, UpdateAble {
    public Text GoldTxt;

    public Text DiamondTxt;

    public GameObject GoldItem;

    public GameObject DiamondItem;

    public Image Time;

    public Button BtnNormal;

    public Button BtnDouble;

    public UnityEngine.Animation effect;
 
    private UnityEngine.AnimationState effectState;

    /// <summary>
    /// time is both the sprite name shown and the payout multiplier; it starts at 6 and stops at 2.
    /// </summary>
    private int time = 6;

    /// <summary>
    /// step counts ticks, and time drops on every even step.
    /// </summary>
    private int step;

    public override IPromise DoInit () {
        app.touchSystem.Regist(BtnNormal, BtnNormalClick);
        app.touchSystem.Regist(BtnDouble, BtnDoubleClick);
        DiamondItem.SetActive(app.appData.userInfo.offLineDiamond > 0);
        GoldTxt.text = BigNumUtils.ToString(app.appData.userInfo.offLineCoin);
        DiamondTxt.text = app.appData.userInfo.offLineDiamond.ToString();
        Time.sprite = app.assetSystem.LoadOfflineEarningsSpriteAsset(time.ToString());
        effectState = effect["time"];
        effectState.time = 0f;
        effect.Play();
        BtnNormal.gameObject.SetActive(false);
        return base.DoInit();
    }

    public override IPromise DoStart () {
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop () {
        app.updateSystem.unregist(this);
        Destroy(this.gameObject);
        return base.DoStop(); 
    }

    public void frameUpdate(float delta) {

    }

    public void secondUpdate() {
        // Tracing from 6: tick 2 makes it 5, tick 3 reveals the normal button, tick 4 gives 4,
        // tick 6 gives 3 and tick 8 gives 2. After that every tick returns early.
        if (time == 2) {
            return;
        }
        if (time == 5) {
            BtnNormal.gameObject.SetActive(true);
        }
        step++;
        if (step % 2 == 0) {
            time--;
            Time.sprite = app.assetSystem.LoadOfflineEarningsSpriteAsset(time.ToString());
            effectState.time = 0f;
            effect.Play();
        }
        
    }

    private void BtnDoubleClick() {
        // Unregistering freezes the multiplier while the ad plays. If the ad is not finished,
        // re-registering resumes the countdown from the same value.
        app.updateSystem.unregist(this);
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) => {
            if (isOver) {
                app.cpsSystem.ExtraRequest("100018","1");
                // For example, offLineDiamond 10 with time 4 grants 40 diamonds.
                app.appData.userInfo.diamonds = app.appData.userInfo.diamonds + app.appData.userInfo.offLineDiamond * time;
                // coin is stored as a decimal string, so it is parsed to BigInteger, offLineCoin ×
                // time is added, and the sum is written back as a string.
                app.appData.userInfo.coin = (System.Numerics.BigInteger.Parse(app.appData.userInfo.coin) + app.appData.userInfo.offLineCoin * time).ToString();
                app.appData.userInfo.offLineDiamond = 0;
                app.appData.userInfo.offLineCoin = new BigInteger(0);
                app.appData.userInfo.commit();
                stage.RemoveBean(this.system);
            } else {
                app.updateSystem.regist(this);
            }
        });
    }
    
    /// <summary>
    /// Grants the offline amounts once, without any multiplier.
    /// </summary>
    private void BtnNormalClick() {
        app.cpsSystem.EventRequest("100019","1");
        app.appData.userInfo.diamonds = app.appData.userInfo.diamonds + app.appData.userInfo.offLineDiamond;
        app.appData.userInfo.coin = (System.Numerics.BigInteger.Parse(app.appData.userInfo.coin) + app.appData.userInfo.offLineCoin).ToString();
        app.appData.userInfo.offLineDiamond = 0;
        app.appData.userInfo.offLineCoin = new BigInteger(0);
        app.appData.userInfo.commit();
        stage.RemoveBean(this.system);
    }
}
