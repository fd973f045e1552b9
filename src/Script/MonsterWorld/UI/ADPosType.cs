// Passed as the int ad type of AdSystem.PlayRewardedVideoAd.
public static class ADPosType
{
    public const int MergeUp = 3;
}
