/// <summary>
/// 地图上的一个道具刷新点: 道具被拾取后倒计时 Timer 秒再刷出新道具
/// </summary>
public class PropSpawn : IData
{
    public const string SPAWN_ITEM = "spawn-item";

    public PropSpawnConfig spawnConfig;

    //距下次刷新的秒数
    public float Timer;

    private ItemInfo _propInfo;
    public ItemInfo propInfo
    {
        get
        {
            return _propInfo;
        }
        set
        {
            // Unlike the other properties, this setter always raises SPAWN_ITEM, even when the
            // same item or null is assigned again.
            _propInfo = value;
            changeProperty(SPAWN_ITEM);
        }
    }

    /// <summary>
    /// Only the config is set here; Timer starts at 0 and propInfo starts as null.
    /// </summary>
    public PropSpawn(PropSpawnConfig spawnConfig)
    {
        this.spawnConfig = spawnConfig;
    }
}
