// Passed as the int ad type of AdSystem.PlayRewardedVideoAd.
public static class GoodsType
{
    /// <summary>
    /// WeapCompoundMediator passes this for both the coin-grant ad and the slot-unlock ad.
    /// </summary>
    public const int Diamond = 1;
}
