/*
 * Offers a fixed diamond grant equal to config entry 10, which can be claimed directly or after a
 * rewarded ad. The claim adds that amount, saves the user info, commits once the save resolves,
 * and closes the panel.
 */
using system.data;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using RSG;

public class BuyDiamondMediator : BaseMediator
{
    public Text TextNum;
    [SerializeField]
    private Button btnClose;
    public override IPromise DoInit()
    {
        app.cpsSystem.EventRequest("9001", "1");
        // The shown number and the granted amount both come from config entry 10, so they always
        // match.
        TextNum.text = "" + app.configData.gameConfig[10].Value;
        app.touchSystem.Regist(btnClose, onCloseClick);
        return base.DoInit();
    }

    public void BtnDoubleClick()
    {
        app.cpsSystem.ExtraRequest("9003", "1");
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.ExtraRequest("9004", "1");
                BtnReceiveClick(1);
            }
        });
    }

    public void BtnReceiveClick(int index = 1)
    {
        // The ad path calls this same method, so both paths grant the same amount.
        app.appData.userInfo.diamonds += app.configData.gameConfig[10].Value;
        new SaveUserInfoCmd(app).Send().Then((v) =>
        {
            app.appData.userInfo.commit();
        });
        closeUI();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    public void closeUI()
    {
        stage.RemoveBean(system);
    }

    void onCloseClick()
    {
        app.cpsSystem.EventRequest("9002", "1");
        closeUI();
    }
}
