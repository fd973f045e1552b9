/*
 * Shows the icon of the player's current dan, then after 4.6 seconds asks its system to remove
 * this mediator; while stopping it applies the dan increase to the fight UI data, commits it and
 * destroys the object.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class DanChangeMediator : BaseMediator
{
    [SerializeField]
    private Image DanIcon;

    public override IPromise DoInit()
    {
        var danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
        DanIcon.overrideSprite = app.assetSystem.LoadDanIconAsset(danRewardInfo.config.Icon, false);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        Invoke("stop", 4.6f);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        FightUIData data = systemData as FightUIData;
        data.addDan();
        data.commit();
        Destroy(gameObject);
        return base.DoStop();
    }

    private void stop()
    {
        system.RemoveBean(this);
    }
}
