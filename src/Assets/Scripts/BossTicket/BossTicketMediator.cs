/*
 * Shows the boss-ticket offer with a close button and an ad button. The reward is granted only
 * after a rewarded ad plays to the end: GetBossTicketCmd builds the reward data, a RewardSystem is
 * added to show it, and this panel's system is removed.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BossTicketMediator : BaseMediator
{
    public Button BtnNormal;
    public Button BtnClose;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnNormal, BtnNormalClick);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);
        return base.DoInit();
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

    private void BtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    private void BtnNormalClick()
    {
        // If the ad does not finish, nothing is granted and the panel stays open.
        app.adSystem.PlayRewardedVideoAd(4, (isOver, adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.ExtraRequest("51016", "1");
                // The command resolves at once with its reward data, so the reward screen opens
                // right after the ad ends.
                new GetBossTicketCmd(app).Send().Then((rewardData) =>
                {
                    stage.AddSystem(new RewardSystem(rewardData as RewardData));
                    stage.RemoveBean(system);
                });
            }
        });
    }
}
