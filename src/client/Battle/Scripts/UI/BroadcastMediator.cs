/*
 * Shows the battle-start effect and pop-up kill streak banners during a fight. The start effect
 * also marks when the fight begins: after three seconds it records the start time, moves the game
 * to the fight state and commits it. Kill banners follow the player's kill count and hide
 * themselves three seconds after the latest kill.
 */
using System;
using DG.Tweening;
using DragonBones;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BroadcastMediator : BaseMediator
{
    public Image BroadCast;
    /// <summary>
    /// 战局数据数据
    /// </summary>
    private BattleData battleData;
    private CurrentAttributeComponent currentAttributeComponent;

    private Sequence getSkillImgTween;
    [SerializeField]
    private UnityArmatureComponent kaizhan;
    [SerializeField]
    private UnityArmatureComponent UpDan;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        BroadCast.gameObject.SetActive(false);
        currentAttributeComponent = battleData.playerInfo.GetComponent<CurrentAttributeComponent>();
        currentAttributeComponent.regist("kill-count-change", OnKill);
        battleData.regist("show-start", showBattle);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        CancelInvoke();
        currentAttributeComponent.unregist("kill-count-change", OnKill);
        battleData.unregist("show-start", showBattle);
        return base.DoStop();
    }


    /// <summary>
    /// In TopCrystal battles, a player whose star count equals the current dan's star limit sees
    /// the promotion effect instead of the normal start effect.
    /// </summary>
    private void showBattle(object[] args)
    {
        var effect = kaizhan.gameObject;
        if (battleData.battleType == BattleType.TopCrystal)
        {
            var danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            effect = danRewardInfo.config.Star == app.appData.userInfo.DanStar ? UpDan.gameObject : kaizhan.gameObject;
        }
      
        effect.SetActive(true);
        app.updateSystem.regist(new DelayAction(3f, () =>
        {
            // The fight and its timer start only after the three-second intro, and the results
            // screen measures the battle length from this start time.
            battleData.startTime = System.DateTime.Now;
            battleData.state = GameState.Fight;
            battleData.commit();
            effect.SetActive(false);
        }));

    }

    private void OnKill(object[] obj)
    {
        // Banner sprites go from "kill1" to "kill10"; any streak of ten or more reuses "kill10".
        var index = Mathf.Min(currentAttributeComponent.killCount, 10);
        BroadCast.overrideSprite = app.assetSystem.LoadBattleTipsAsset("kill" + index);
        showBroadCast();
    }

    private void showBroadCast()
    {
        BroadCast.SetNativeSize();
        // Cancels the pending hide first, so each new kill keeps the banner up for a full three
        // seconds from that kill.
        CancelInvoke("hide");
        BroadCast.gameObject.SetActive(true);
        Invoke("hide", 3f);
    }

    private void hide()
    {
        BroadCast.gameObject.SetActive(false);
    }
}
