/// <summary>
/// Bit flags for projectile kinds, tested with bitwise AND.
/// </summary>
public class ProjectileType
{
    public const int bullet = 1;
    public const int warn = 1 << 1;
}
