using System.Collections.Generic;

/// <summary>
/// 本局地图: 敌人数量(开局总数与剩余), 可刷新的道具与宝箱种类
/// </summary>
public class MapInfo : IData
{
    //剩余敌人数
    public int enemyCount;
    //开局敌人数
    public int totalEnemyCount;
    public List<ItemConfig> props = new List<ItemConfig>();
    public List<ItemConfig> boxes = new List<ItemConfig>();
}
