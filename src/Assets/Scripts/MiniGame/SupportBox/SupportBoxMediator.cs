/*
 * Shows the support-box offer, and DoStart reports an event. The main button plays a rewarded
 * video; only if the video reports isOver does it build the reward with GetSupportBoxCmd, open a
 * RewardSystem and close this view. The close button removes the system without any reward.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class SupportBoxMediator : BaseMediator
{
    public Button BtnNormal;
    public Button BtnClose;

    public override IPromise DoInit()
    {
        // Both buttons are registered through touchSystem, not through onClick.
        app.touchSystem.Regist(BtnNormal, BtnNormalClick);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.cpsSystem.EventRequest("100024", "1");
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }

    void BtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    void BtnNormalClick()
    {
        app.adSystem.PlayRewardedVideoAd(4, (isOver, adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.ExtraRequest("100025", "1");
                new GetSupportBoxCmd(app)
                    .Send()
                    .Then((rewardData) =>
                    {
                        stage.AddSystem(new RewardSystem(rewardData as RewardData));
                        stage.RemoveBean(system);
                    });
            }
        });
    }
}
