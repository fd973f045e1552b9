/*
 * Shows the ordinary death popup. SetKillTip fills the line naming the killer. The revive button
 * plays a rewarded ad and, when the callback reports isOver, counts a revive, revives the player
 * and removes the popup. Giving up only flags settlement on BattleData and commits it. DoStop
 * drops the game-over listener and destroys the object.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家阵亡弹窗: 显示被谁击败; 看广告原地满血复活, 或放弃直接结算(名次在阵亡时已算好); 对局结束时自行关闭
/// </summary>
public class ReviveMediator : BaseMediator
{
    [SerializeField]
    private Text killTip;
    [SerializeField]
    private Button reviveBtn;
    [SerializeField]
    private Button giveUpBtn;

    private BattleData battleData;

    /// <summary>
    /// args[0]: 击杀者的名字, 没有击杀者(如被安全区淘汰)为 ""
    /// </summary>
    public void SetKillTip(object[] args)
    {
        string nick = (string)args[0];
        // Both a null name and an empty name show the elimination text.
        killTip.text = string.IsNullOrEmpty(nick) ? "你被淘汰了" : string.Format("你被 {0} 击败了", nick);
    }

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        battleData.regist("game-over", OnGameOver);
        app.touchSystem.Regist(reviveBtn, OnClickRevive);
        app.touchSystem.Regist(giveUpBtn, OnClickGiveUp);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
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
                battleData.ReviveTimes++;
                battleData.playerInfo.revive(battleData);
                system.RemoveBean(this);
            }
        });
    }

    private void OnClickGiveUp()
    {
        // Giving up does not remove the popup here. It closes through game-over or DoStop.
        battleData.ShowSettlement = true;
        battleData.state = GameState.Settlement;
        battleData.commit();
    }

    private void OnGameOver(object[] obj)
    {
        system.RemoveBean(this);
    }
}
