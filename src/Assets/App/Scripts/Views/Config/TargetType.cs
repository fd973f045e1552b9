/// <summary>
/// Bit flags, so several target kinds can be combined in one mask and tested together.
/// </summary>
public class TargetType
{
    /// <summary>
    /// 自己
    /// </summary>
    public const int SELF = 1;

    /// <summary>
    /// 敌人
    /// </summary>
    public const int ENEMY = 1 << 1;

    /// <summary>
    /// 子弹
    /// </summary>
    public const int BULLET = 1 << 2;
    public const int Chest = 1 << 3;
}
