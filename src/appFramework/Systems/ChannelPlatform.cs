/// <summary>
/// Channel platform identifiers, with NONE as the first and default value.
/// </summary>
public enum ChannelPlatform
{
    NONE,
    OHAYOO,
    OPPO,
    VIVO,
    YYB,
    MOMOYU,
    YLH,
    C233
}
