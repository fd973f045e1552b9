/// <summary>
/// Holds per-channel switches for the privacy, service and more-games buttons and the screen
/// insertion interval. Create maps a channel to a preset; a channel without one gets the field
/// defaults, which turn every button flag off and set the interval to 0.
/// </summary>
public class PlatformInfo
{
    public bool IsHavePrivacy = false;
    public bool IsShowMoreGameBtn = false;
    public bool IsShowSeviceBtn = false;
    /// <summary>
    /// The presets use 30, or 60 for one channel; the unit is not set here.
    /// </summary>
    public long ScreenInsertionInterval = 0;
    public string PrivacyURL = "https://privacy.example/agreement/lite-h5/privacy_policy.html";
    public string Contact = "support@contact.example";

    /// <summary>
    /// Two channel values share one preset, and any value without a case falls to the defaults.
    /// </summary>
    static internal PlatformInfo Create(ChannelPlatform channelPlatform)
    {
        switch (channelPlatform)
        {
            case ChannelPlatform.OPPO:
                return CreateOPPO();
            case ChannelPlatform.VIVO:
                return CreateVIVO();
            case ChannelPlatform.YYB:
            case ChannelPlatform.MOMOYU:
                return CreateYYb();
            case ChannelPlatform.YLH:
                return CreateYLH();
            case ChannelPlatform.C233:
                return Create233();
            default:
                return new PlatformInfo();
        }
    }

    private static PlatformInfo CreateOPPO()
    {
        return new PlatformInfo()
        {
            IsHavePrivacy = true,
            IsShowSeviceBtn = true,
            IsShowMoreGameBtn = true,
            ScreenInsertionInterval = 30,
        };
    }

    private static PlatformInfo CreateVIVO()
    {
        return new PlatformInfo()
        {
            IsHavePrivacy = true,
            IsShowSeviceBtn = true,
            ScreenInsertionInterval = 30,
        };
    }

    private static PlatformInfo CreateYYb()
    {
        return new PlatformInfo()
        {
            IsHavePrivacy = true,
            ScreenInsertionInterval = 30,
        };
    }

    private static PlatformInfo CreateYLH()
    {
        // These three flags repeat the field defaults, so only the interval differs from new
        // PlatformInfo().
        return new PlatformInfo()
        {
            IsHavePrivacy = false,
            IsShowMoreGameBtn = false,
            IsShowSeviceBtn = false,
            ScreenInsertionInterval = 30,
        };
    }

    private static PlatformInfo Create233()
    {
        return new PlatformInfo()
        {
            IsHavePrivacy = true,
            IsShowMoreGameBtn = false,
            IsShowSeviceBtn = true,
            ScreenInsertionInterval = 60,
        };
    }
}
