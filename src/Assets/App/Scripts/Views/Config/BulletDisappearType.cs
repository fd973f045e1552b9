// Bit flags of the int ProjectileConfig.BulletDisappearType.
public static class BulletDisappearType
{
    public const int HitRole = 1;
    public const int HitChest = 1 << 1;
    public const int HitBarrier = 1 << 2;
}
