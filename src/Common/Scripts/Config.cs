/// <summary>
/// channelPlatform parses GAME_CHANNEL case-sensitively, accepts numeric strings, and gives NONE
/// when the variable is unset. openGm needs exactly "1".
/// </summary>
public static class Config
{
    public static string API_URL = "https://api.example/";

    public static string GAME_ID = "1";

    public static string OS_TYPE = "1";

    public static LanguageType LanguageType = LanguageType.Chinese;

    // The store channel this build is for (its privacy page, service contact and ad flags): GAME_CHANNEL names one, else NONE.
    public static ChannelPlatform channelPlatform = System.Enum.TryParse(System.Environment.GetEnvironmentVariable("GAME_CHANNEL"), out ChannelPlatform channel) ? channel : ChannelPlatform.NONE;

    // The GM panel: off unless the environment sets GAME_OPEN_GM=1 (a build has no other switch for it).
    public static bool openGm = System.Environment.GetEnvironmentVariable("GAME_OPEN_GM") == "1";

    // Screen space (in UI units) taken by the notch at the top and the banner ad at the bottom.
    public static float NotchHeight = 0;

    /// <summary>
    /// WeapCompoundMediator reads both once in DoInit.
    /// </summary>
    public static float BannerHeight = 0;
}
