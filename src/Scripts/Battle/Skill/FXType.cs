/// <summary>
/// Three members, numbered zero to two in declaration order.
/// </summary>
public enum FXType
{
    FollowSource,
    BulletPos,
    LinkSourceBulletPosAndTarget
}
