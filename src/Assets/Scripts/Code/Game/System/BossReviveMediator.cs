/*
 * Shows the boss-fight death popup and its countdown. DoInit sets the wait from DeadCount and
 * listens for game-over and the revive button. DoStart joins the update system, so frameUpdate can
 * count down and revive at zero. Reviving, an ad that reports isOver, and game-over all remove the
 * bean. DoStop then undoes both registrations and destroys the object.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss 战玩家阵亡弹窗: 和队友一样等 死亡次数*5 秒(最多15秒)后原地复活, 看广告可立即复活; 对局结束时自行关闭
/// </summary>
public class BossReviveMediator : BaseMediator, UpdateAble
{
    [SerializeField]
    private Text reviveTime;
    [SerializeField]
    private Button reviveBtn;

    private BattleData battleData;
    private float time;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        // Example: DeadCount 2 waits 10 seconds, and DeadCount 4 is capped at 15. A DeadCount of 0
        // gives 0, so the first frameUpdate revives at once.
        time = Mathf.Min(battleData.playerInfo.GetComponent<CurrentAttributeComponent>().DeadCount * 5, 15);
        reviveTime.text = Mathf.CeilToInt(time).ToString();
        battleData.regist("game-over", OnGameOver);
        app.touchSystem.Regist(reviveBtn, OnClickRevive);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.updateSystem.unregist(this);
        battleData.unregist("game-over", OnGameOver);
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnClickRevive()
    {
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                Revive();
            }
        });
    }

    private void Revive()
    {
        battleData.ReviveTimes++;
        battleData.playerInfo.revive(battleData);
        system.RemoveBean(this);
    }

    private void OnGameOver(object[] obj)
    {
        system.RemoveBean(this);
    }

    public void frameUpdate(float delta)
    {
        time -= delta;
        if (time <= 0)
        {
            // The return skips the text update, since Revive has already removed the popup.
            Revive();
            return;
        }
        reviveTime.text = Mathf.CeilToInt(time).ToString();
    }

    public void secondUpdate()
    {
    }
}
