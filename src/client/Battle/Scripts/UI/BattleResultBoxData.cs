using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 每日宝刃礼盒: 每场战斗结算加经验, 经验满了开当前宝箱, 然后换下一个(最后一个一直重复), 每天重置
/// </summary>
public class BattleResultBoxData : IData
{
    //每个宝箱需要的经验
    const int BOX_EXP = 100;

    //当天依次开的宝箱(物品id, Param 为箱子id)
    [JsonIgnore]
    public List<int> boxList = new List<int> { 1001, 1002 };
    //当前宝箱
    public int index;
    //当前宝箱的经验
    public int exp;

    public int GetItemId()
    {
        return boxList[index];
    }

    public int GetValue()
    {
        return exp;
    }

    public int GetMax()
    {
        return BOX_EXP;
    }

    public void addExp(int value)
    {
        exp += value;
    }

    /// <summary>
    /// 开箱后当前经验清零
    /// </summary>
    public void ResetCurrent()
    {
        exp = 0;
    }

    /// <summary>
    /// 每日重置
    /// </summary>
    public void Reset()
    {
        index = 0;
        exp = 0;
    }
}
