/*
 * Holds per-channel ad switches in AdInfo and drives banner, information-flow, interstitial,
 * full-screen and rewarded video ads through platformSystem.NativeCall. The constructor picks an
 * AdInfo preset from Config.channelPlatform and sets the banner height from it. The display
 * methods gate on their AdInfo switch and on realDevice, and most native calls sit behind an
 * Android check. Rewarded video takes two steps: PlayRewardedVideoAd stores the type and callback,
 * and SetAdState finishes the request. SetAdState is reached from the native bridges, or called
 * directly when success is simulated.
 */
using System;
using UnityEngine;


public class AdInfo
{
    public ChannelPlatform channelPlatform;
    public bool IsOpenAd = true;//是否打开广告
    public bool IsShowAdIcon = true;//是否显示广告标识
    public bool IsShowStartPrivacy = true;//是否首次弹出隐私政策
    public bool IsShowPrivacyBtn = true;//是否显示隐私政策按钮
    public bool IsShowMoreGameBtn = true;//是否显示更多精彩按钮
    public string Contact = "";//客服联系号码
    public bool IsShowBanner = true;//是否显示banner广告
    public bool IsShowInfomationFlow = true;//是否显示信息流广告
    public bool IsShowScreenInsertion = true;//是否显示插屏广告
    public bool IsShowPlayRewardedVideoAd = true;//是否显示激励视频
    public bool IsShowPlayScreenViderAd = true;//是否显示全屏视频
    public bool IsCallBackTrue = true;//后台没配置是否回调true
    /// <summary>
    /// Ticks of the last interstitial shown; 0 means none yet, which skips the interval check.
    /// </summary>
    public long ScreenInsertionTime;
    /// <summary>
    /// NONE and OHAYOO get presets; any other channel gets the field defaults, where every switch
    /// is true.
    /// </summary>
    internal static AdInfo Create(ChannelPlatform channelPlatform)
    {
        switch (channelPlatform)
        {
            case ChannelPlatform.NONE:
                return CreateNone();
            case ChannelPlatform.OHAYOO:
                return CreateOhayoo();
        }
        return new AdInfo();
    }

    public static AdInfo CreateNone()  
    {
        return new AdInfo
        {
            channelPlatform = ChannelPlatform.NONE,
            IsOpenAd = true,
            IsShowStartPrivacy = false,//是否首次弹出隐私政策
            IsShowPrivacyBtn = false,//是否显示隐私政策按钮
            IsShowMoreGameBtn = false,//是否显示更多精彩按钮
            IsShowBanner = true,//是否显示banner广告
            IsShowInfomationFlow = false,//是否显示信息流广告
            IsShowScreenInsertion = true,//要显示插屏
            IsShowPlayRewardedVideoAd = true,//是否显示激励视频
            IsShowPlayScreenViderAd = false,//是否显示全屏视频
            IsCallBackTrue = true,
        };
    }

    public static AdInfo CreateOhayoo()
    {
        return new AdInfo
        {
            channelPlatform = ChannelPlatform.OHAYOO,
            IsOpenAd = false,
            IsShowStartPrivacy = false,//是否首次弹出隐私政策
            IsShowPrivacyBtn = false,//是否显示隐私政策按钮
            IsShowMoreGameBtn = false,//是否显示更多精彩按钮
            IsShowBanner = false,//是否显示banner广告
            IsShowInfomationFlow = false,//是否显示信息流广告
            IsShowScreenInsertion = false,//是否显示插屏广告
            IsShowPlayRewardedVideoAd = false,//是否显示激励视频
            IsShowPlayScreenViderAd = false,//是否显示全屏视频
            IsCallBackTrue = true,//后台没配置是否回调true
        };
    }
}

public class AdSystem
{
    //广告信息>>>>>开始
    public AdInfo adConfigInfo { get { return _adInfo; } }

    public const float BANNER_HEIGHT = 100f;
    //广告信息<<<<<结束

    BaseApp app;

    AdInfo _adInfo;

    /// <summary>
    /// Tracks the requested banner state even off device, so repeated ShowBanner or repeated
    /// HideBanner calls do nothing.
    /// </summary>
    bool showBannerState;

    /// <summary>
    /// Non-null while an interstitial waits out its delay, which blocks scheduling another one.
    /// </summary>
    DelayAction delayAction;

    /// <summary>
    /// Type of the pending rewarded video; SetAdState invokes the stored callback below.
    /// </summary>
    int adtype;

    Action<bool, int> callback;

    public AdSystem(BaseApp app)
    {
        this.app = app;
        _adInfo = AdInfo.Create(Config.channelPlatform);
        UpdateBannerHeightWithShow(adConfigInfo.IsShowBanner);
    }

    /// <summary>
    /// Banner height counts only on real devices; for example, showing gives 100, while hiding or
    /// running off device gives 0.
    /// </summary>
    public void UpdateBannerHeightWithShow(bool isShow)
    {
        if (app.platformSystem.realDevice)
        {
            Config.BannerHeight = isShow ? BANNER_HEIGHT : 0;
        }
        else
        {
            Config.BannerHeight = 0;
        }
    }

    public void ShowBanner()
    {
        if (!adConfigInfo.IsShowBanner)
        {
            return;
        }

        if (showBannerState)
        {
            return;
        }
        // Set before the device check, so the state toggles even where nothing is shown.
        showBannerState = true;

        if (!app.platformSystem.realDevice)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AppLog.Log("显示banner广告");
            app.platformSystem.NativeCall("showAd", 1);
            return;
        }
    }

    public void HideBanner()
    {
        if (!showBannerState)
        {
            return;
        }
        // Cleared before the switch check, so a disabled banner still resets its state.
        showBannerState = false;

        if (!adConfigInfo.IsShowBanner)
        {
            return;
        }
        if (!app.platformSystem.realDevice)
        {
            return; ;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            AppLog.Log("隐藏banner广告");
            app.platformSystem.NativeCall("closeAd", 1);
            return;
        }
    }

    public void ShowInfomationFlow()//进入游戏显示信息流
    {
        if (!adConfigInfo.IsShowInfomationFlow)
        {
            return;
        }
        if (!app.platformSystem.realDevice)
        {
            return; ;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AppLog.Log("显示信息流广告");
            app.platformSystem.NativeCall("showAd", 0);
            return;
        }

    }

    /// <summary>
    /// Keeps no shown state, unlike the banner, so on Android closeAd goes out on every call.
    /// </summary>
    public void HideInfomationFlow()
    {
        if (!adConfigInfo.IsShowInfomationFlow)
        {
            return;
        }
        if (!app.platformSystem.realDevice)
        {
            return; ;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AppLog.Log("隐藏信息流广告");
            app.platformSystem.NativeCall("closeAd", 0);
            return;
        }
    }

    public void ShowScreenInsertion()
    {
        if (!adConfigInfo.IsShowScreenInsertion)
        {
            return;
        }
        if (!app.platformSystem.realDevice)
        {
            return; ;
        }
        // No interstitial while the guide is active.
        if (app.appData.guideData.haveGuide())
        {
            return;
        }
        // Chance gate: a roll above gameConfig[67].Value skips the ad; for example, with a value
        // of 30, a roll of 45 skips it.
        if (Utils.CountRoundRandom(0, 100) > app.configData.gameConfig[67].Value)
        {
            return;
        }

        if (_adInfo.ScreenInsertionTime != 0)
        {
            // The stored ticks are rebuilt into a DateTime and compared in seconds; for example,
            // with a 60 s interval, an ad shown 40 s ago blocks this one.
            if ((DateTime.Now - new DateTime(_adInfo.ScreenInsertionTime)).TotalSeconds < app.platformSystem.platformInfo.ScreenInsertionInterval)
            {
                return;
            }
        }
        if (delayAction != null)
        {
            return;
        }
        // Shown after 0.55 s through the update system. The callback unregisters itself and clears
        // delayAction first, so later requests can schedule. It stamps the time when the ad is
        // shown, not when requested.
        delayAction = new DelayAction(0.55f, () =>
        {
            app.updateSystem.unregist(delayAction);
            delayAction = null;
            _adInfo.ScreenInsertionTime = DateTime.Now.Ticks;

            AppLog.Log("显示插屏广告");
            app.platformSystem.NativeCall("showAd", 2);
            // Counts at most seven interstitials; each count is saved and reported as screen_1
            // through screen_7.
            if(app.appData.userInfo.screenTimes < 7)
            {
                app.appData.userInfo.screenTimes++;
                new SaveUserInfoCmd(app as GameApp).Send();
                app.platformSystem.reportEvent("screen_"+ app.appData.userInfo.screenTimes);
            }
        });
        app.updateSystem.regist(delayAction);
    }

    /// <summary>
    /// False while a rewarded video is in flight; SetAdState sets it back to true.
    /// </summary>
    private bool adFlig = true;
    //播放激励视频
    public void PlayRewardedVideoAd(int _adtype = 0, Action<bool, int> _callback = null)
    {
        // Sent on every call, even when rewarded video is switched off.
        app.cpsSystem.ExtraRequest("4001", "1");

        // Every early return below hides the mask again; on the waiting paths, SetAdState hides
        // it.
        app.layerSystem.showGlobalMask();
        if (!adConfigInfo.IsShowPlayRewardedVideoAd)//如果在后台关闭某个广告播放设置
        {
            app.layerSystem.hideGlobalMask();
            // With the switch off, the caller gets IsCallBackTrue at once and adFlig is left
            // untouched.
            _callback?.Invoke(adConfigInfo.IsCallBackTrue,_adtype);
            return;
        }

        // A request made while another is pending is dropped without calling its callback.
        if (!adFlig)
        {
            app.layerSystem.hideGlobalMask();
            return;
        }
        adFlig = false;

        adtype = _adtype;
        callback = _callback;
        if (!app.platformSystem.realDevice)
        {
            app.layerSystem.hideGlobalMask();
            // Off device, success is simulated straight away.
            SetAdState(1, _adtype);
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AppLog.Log("调用安卓看视频方法");
            app.platformSystem.NativeCall("showAd", 4);
        }
        else if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.WindowsEditor)
        {
            // Other platforms also simulate success; on iPhone and the Windows editor nothing
            // happens here, so the mask and adFlig wait for SetAdState.
            SetAdState(1, _adtype);
        }
        
    }

    /// <summary>
    /// Finishes a rewarded video: state 0 means failure and any other value means success. On
    /// failure, only the mask and adFlig are reset and the callback is not invoked. The Android
    /// bridge passes the ad type from its message, while the iOS bridge passes 0.
    /// </summary>
    public void SetAdState(int state, int adtype)
    {
        app.layerSystem.hideGlobalMask();
        if (!adConfigInfo.IsShowPlayRewardedVideoAd)//如果在后台关闭某个广告播放设置
        {
            return;
        }
        bool s = state == 0 ? false : true;
        AppLog.Log("视频回调："+s);
        adFlig = true;
        if (s)
        {
            // Type 4 adds a tracking request and counts at most seven videos, saving each count
            // and reporting video_1 through video_7.
            if (adtype == 4)
            {
                app.cpsSystem.ExtraRequest("4002", "1");
                if(app.appData.userInfo.videoTimes < 7)
                {
                    app.appData.userInfo.videoTimes++;
                    new SaveUserInfoCmd(app as GameApp).Send();
                    app.platformSystem.reportEvent("video_"+ app.appData.userInfo.videoTimes);
                }
            }    
            callback?.Invoke(s, adtype);
        }
    }

    /// <summary>
    /// Keeps no state or callback; the native call is the whole effect.
    /// </summary>
    public void PlayScreenViderAd()
    {
        if (!adConfigInfo.IsShowPlayScreenViderAd)
        {
            return;
        }
        if (!app.platformSystem.realDevice)
        {
            return; ;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AppLog.Log("播放全屏视频");
            app.platformSystem.NativeCall("showAd", 3);
            return;
        }
    }

    //预加载广告
    public void preLoadAd(int type)
    {
        // Passes the type through unchanged and checks no AdInfo switch.
        if (!app.platformSystem.realDevice)
        {
            return; ;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AppLog.Log("预加载广告 type : "+ type);
            app.platformSystem.NativeCall("preloadAd", type);
            return;
        }
    }

}
