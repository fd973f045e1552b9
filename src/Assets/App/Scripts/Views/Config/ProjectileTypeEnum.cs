// Compared with the int ProjectileConfig.ProjectileType; the same value as ProjectileType.warn.
public static class ProjectileTypeEnum
{
    public const int Warn = ProjectileType.warn;
}
