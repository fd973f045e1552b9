/*
 * Application entry point. It forces the game to boot from the Startup scene, sets up the Bugly
 * agent and the device id, then logs in and loads all player data before entering the guide battle
 * or the lobby. Start calls ThirdLogin, whose success calls LoadData. LoadData fetches config
 * first, then sends fifteen data requests in parallel, and only after all of them resolve does it
 * apply login bookkeeping, offline rewards and daily resets. A failure at either step is logged
 * and reported as two events, and the flow stops there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;
using RSG;
using UnityEngine.SceneManagement;
using UnityEngine.Profiling;

public class GameApp : BaseApp
{
    public const string FIRST_LOGIN_TIME = "first_login_time";

    /// <summary>
    /// Runs automatically after the first scene loads; if that scene is not Startup, Startup is
    /// loaded instead, so launching from any scene still goes through the normal boot.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Initialize()
    {
        string launchScene = "Startup";

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals(launchScene))
        {
            return;
        }
        SceneManager.LoadScene(launchScene);
    }



    protected override void Awake()
    {
        base.Awake();
        // Bugly is configured only on real devices, while deviceInfo.device is filled on every
        // platform.
        if (platformSystem.realDevice)
        {
            BuglyAgent.ConfigDebugMode(false);
            BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        }
        deviceSystem.deviceInfo.device = GetDevice();

    }



    protected override void Start()
    {
        base.Start();
        ThirdLogin();
    }

    private void ThirdLogin()
    {

          new ThirdLoginCmd(this).Send().Then(
            (e) =>
            {
                LoadData();
            }).Catch((e) =>
            {
                AppLog.Log(e);
                cpsSystem.EventRequest("1007", "1");
                cpsSystem.EventRequest("1008", "1");
            });
    }

    private void LoadData()
    {
        transitionSystem.Show(3);
        cpsSystem.EventRequest("1006", "1");
        // The list is filled inside the config callback, so every data request starts only after
        // config has been applied to appData.
        List<IPromise<object>> loadDataActions = new List<IPromise<object>>();
        //加载数据
        new GetConfigCmd(this).Send().Then(
            (configDates) =>
            {
                AppLog.Log("config load complete");
                appData.InitData(configData);

                loadDataActions.Add(new GetUserInfoCmd(this).Send());
                loadDataActions.Add(new GetItemInfoCmd(this).Send());
                loadDataActions.Add(new GetRoleInfoCmd(this).Send());
                loadDataActions.Add(new GetMergeCmd(this).Send());
                loadDataActions.Add(new GetSignCmd(this).Send());
                loadDataActions.Add(new GetLevelRewardCmd(this).Send());
                loadDataActions.Add(new GetDanRewardDataCmd(this).Send());
                loadDataActions.Add(new GetShopItemsCmd(this).Send());
                loadDataActions.Add(new GetShopBoxesCmd(this).Send());
                loadDataActions.Add(new GetFreeItemsCmd(this).Send());
                loadDataActions.Add(new GetGuideDataCmd(this).Send());
                loadDataActions.Add(new GetTaskDataCmd(this).Send());
                loadDataActions.Add(new GetRankDataCmd(this).Send());
                loadDataActions.Add(new GetWeaponSkinDataCmd(this).Send());
                loadDataActions.Add(new GetBattleResultBoxDataCmd(this).Send());

                // Returning the combined promise links it into the outer chain, so a failure in
                // any of the fifteen requests also reaches the Catch below. The body runs only
                // after all of them resolve.
                return Promise<object>.All(loadDataActions).Then((e) =>
                {

                    adSystem.preLoadAd(2);
                    adSystem.preLoadAd(4);
                    // The first completed load reports a logon event and saves the flag so the
                    // event is not sent again.
                    if (!appData.userInfo.IsLogoned)
                    {
                        platformSystem.reportEvent("logon");
                        appData.userInfo.IsLogoned = true;
                        new SaveUserInfoCmd(this).Send();
                    }

                    localStorageSystem.SetString("last_login_time", Utils.GetTimeStamp().ToString());
                    // first_login_time is written only once, in ticks, while last_login_time is
                    // overwritten on every load with Utils.GetTimeStamp.
                    if (localStorageSystem.NotHasKey(FIRST_LOGIN_TIME))
                    {
                        localStorageSystem.SetString(FIRST_LOGIN_TIME, DateTime.Now.Ticks.ToString());
                    }

                    AppLog.Log("玩家数据加载完成");

                    updateSystem.regist(new RefreshShopItemsCmd(this));
                    updateSystem.regist(new RefreshShopBoxesCmd(this));
                    updateSystem.regist(new RefreshWeaponIncomeCmd(this));
                    updateSystem.regist(new RefreshRankCmd(this));


                    TimeSpan ts = DateTime.Now - new DateTime(appData.userInfo.lastOfflineTime);
                    // Offline rewards apply only after more than 5 minutes away. Coins count
                    // 5-minute periods, rounded by Convert.ToInt32 and capped at 288 (one day)
                    // once past 24 hours; e.g. 60 minutes gives 12 periods.
                    if (ts.TotalMinutes > 5)
                    {
                        int totalMinute = Convert.ToInt32(ts.TotalMinutes / 5);
                        if (ts.TotalMinutes > 24 * 60)
                        {
                            totalMinute = 288;
                        }
                        // Evaluated left to right as ((periods × total income) / 7) × 60; e.g. 12
                        // periods at income 70 gives 840 / 7 = 120, then 7200.
                        appData.userInfo.offLineCoin = totalMinute * this.appData.mergeData.GetTotalIncome() / 7 * 60;  // 离线时间的收益 没5分钟计算1次

                        if (ts.TotalHours > 0)
                        {
                            // Hours are rounded by Convert.ToInt32, with halves going to the even
                            // number, and capped at 24, at 3 diamonds each. For example, 90
                            // minutes is 1.5 hours, which rounds to 2 and gives 6; 20 minutes
                            // rounds to 0 and gives none.
                            int time = Convert.ToInt32(ts.TotalHours);
                            if (ts.TotalHours > 24)
                            {
                                time = 24;
                            }
                            appData.userInfo.offLineDiamond = time * 3;
                        }
                    }

                    // On the first load of a new calendar day, judged against the stored login
                    // ticks, daily allowances are refilled from game config entries. The task data
                    // and result-box data are also reset and saved.
                    if (!Utils.SameDay(new DateTime(appData.userInfo.lastLoginTime), DateTime.Now))
                    {
                        appData.userInfo.lastLoginTime = DateTime.Now.Ticks;
                        appData.userInfo.dialFree = configData.gameConfig[37].Value;
                        appData.userInfo.freeAllSkillTimes = configData.gameConfig[44].Value;
                        appData.userInfo.commit();
                        appData.taskData.Reset();
                        new SaveUserInfoCmd(this).Send();
                        new SaveTaskDataCmd(this).Send();
                        //重置每日宝刃礼盒
                        appData.battleResultBoxData.Reset();
                        new SaveBattleResultBoxDataCmd(this).Send();
                    }
                    // Sent on every load, not only on a new day.
                    new UpdateTaskCmd(this).Send(TaskConditionType.Daily_Login, 0, 1);
                    platformSystem.UpdateNotchHeight();
                    
                    //进入对应模块
                    if (appData.guideData.isOpenGuideBattle)
                    {
                        // Both branches keep the transition screen up for at least 2 seconds.
                        if (transitionSystem.time < 2f)
                        {
                            transitionSystem.time = 2f;
                        }
                        // The guide battle locks in the career skills of the role matching the
                        // user's roldId and starts a PvP battle directly, skipping the lobby.
                        List<SkillInfo> list = appData.roles.Find(role => role.roleId == appData.userInfo.roldId).GetComponent<SkillComponent>().GetCareerSkills();
                        BattleLoadingData battleLoadingData = new BattleLoadingData();
                        foreach (SkillInfo skill in list)
                        {
                            battleLoadingData.LockSkillList.Add(skill.id);
                        }
                        battleLoadingData.battleType = BattleType.PvP;
                        BattleFlowUtils.Battle(this, battleLoadingData);
                    }
                    else {
                        
                        if (transitionSystem.time < 2f)
                        {
                            transitionSystem.time = 2f;
                        }
                        var lobbyStageData = new LobbyStageData();
                        RunWithStage(new LobbyStage(), lobbyStageData);
                    }
                });
            }).Catch((e) =>
            {
                AppLog.Log(e);
                cpsSystem.EventRequest("1007", "1");
                cpsSystem.EventRequest("1008", "1");
            });
    }

    /// <summary>
    /// In the editor, and on Android when it is not a real device, returns a fixed prefix plus five
    /// random digits from 0 to 8, a new value each launch. On iOS it returns the existing
    /// deviceInfo.device, and on a real Android device it returns the native getDeviceId result.
    /// Other platforms get the bare prefix.
    /// </summary>
    private string GetDevice()
    {
        AppLog.Log("App登录模块--AppgetDevice" + Application.platform + "RuntimePlatform.WindowsEditor" + RuntimePlatform.WindowsEditor);
        string s = "abcdefggg";
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                AppLog.Log("WindowsEditor----------本地测试");
                s = s + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9);
                break;
            case RuntimePlatform.IPhonePlayer:
                AppLog.Log("IPhonePlayer");
                s = deviceSystem.deviceInfo.device;
                break;
            case RuntimePlatform.Android:
                if (!platformSystem.realDevice)
                {
                    s = s + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9);
                }
                else
                {
                    s = platformSystem.NativeCall<string>("getDeviceId");
                }
                break;
            default:
                break;
        }
        return s;
    }
}
