/*
 * Loads the Lobby scene in a coroutine and resolves the init promise only after the scene is ready
 * and the lobby systems are added. When no guide is running, it queues at most one kind of popup:
 * offline earnings (and possibly the daily boss ticket) if offline coins are waiting, otherwise a
 * chance-based newbie equipment offer plus a support box after a lost battle. While running, it
 * shows an interstitial ad after a period without touches.
 */
using UnityEngine;
using RSG;
using System;

public class LobbyStage : BaseStage, UpdateAble 
{
    private LobbyStageData lobbyStageData;

    /// <summary>
    /// Seconds without a touch before the interstitial ad is shown.
    /// </summary>
    private float SHOW_AD_INTERVAL = 30f;
    private float lastTime;
    private bool adCheck;

    #region Stage 流程
    /// <summary>
    /// 初始化
    /// </summary>
    public override IPromise DoInit()
    {
        lobbyStageData = stageData as LobbyStageData;
        Promise promise =  new Promise();
        app.StartCoroutine(LoadScene("Lobby", (float v) =>
        {

        }, ()=>
        {
            if(app.appData.guideData.haveGuide())
            {
                AddSystem(new GuideSystem());
            }

            AddSystem(new LobbySystem());
            AddSystem(new WeapCompoundSystem());
            AddSystem(new UIRoleSystem());
            AddSystem(new UIWeaponSystem());
            AddSystem(new FlightBoxSystem());
            if (!app.appData.guideData.isGuide)
            {
                if(app.appData.userInfo.offLineCoin > 0)
                {
                    AddSystem(new OfflineSystem());
                    if(!Utils.SameDay(DateTime.Now, app.localStorageSystem.GetDate("boss_ticket")))
                    {
                        // 每日一次对战获取
                        AddSystem(new BossTicketSystem());
                    }
                }
                else
                {
                    if (app.appData.userInfo.IsShowNewbieEquip())
                    {
                        // The configured value is a percentage chance. With per = 30, the offer
                        // opens when the roll comes out at or below 30.
                        int per = app.configData.gameConfig[53].Value;
                        if (Utils.CountRoundRandom(0, 100) <= per)
                        {
                            AddSystem(new NewbieEquipSystem());
                        }
                    }

                    // Set by whoever starts this stage, through LobbyStageData.
                    if (lobbyStageData.isBattleFailed)
                    {
                        AddSystem(new SupportBoxSystem());
                    }
                }
            }

			if (Config.openGm)
			{
				AddSystem (new GMSystem ());
			}

            base.DoInit();
            promise.Resolve();
        }));
        return promise;
    }
    /// <summary>
    /// 启动
    /// </summary>
    public override IPromise DoStart()
    {
        app.transitionSystem.Hide();
        app.audioSystem.PlayMusic("BGM", true);

        app.updateSystem.regist(this);

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.updateSystem.unregist(this);
        return base.DoStop();
    }

    #endregion

    #region UpdateAble

    public void frameUpdate(float delta)
    {
        //插屏广告
        float time = UnityEngine.Time.time;
        // Only touches on mobile reset the timer and arm the check, so no ad is shown on other
        // platforms.
        if (Application.isMobilePlatform && Input.touchCount > 0)
        {
            lastTime = time;
            adCheck = true;
        }
        float elapsedTime = time - lastTime;
        // adCheck is cleared once the ad is shown, so it appears at most once per idle period.
        // After a touch at t = 10, the ad shows on the first frame after t = 40, then not again
        // until the next touch.
        if (adCheck && elapsedTime > SHOW_AD_INTERVAL)
        {
            adCheck = false;
            app.adSystem.ShowScreenInsertion();
        }
    }

    public void secondUpdate()
    {
    }

    #endregion



}
