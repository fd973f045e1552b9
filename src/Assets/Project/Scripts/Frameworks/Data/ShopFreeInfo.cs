/*
 * One free shop entry: an id and the tick count of its last claim, raising TIME_CHANGE whenever
 * that time actually changes.
 */
using Newtonsoft.Json;

public class ShopFreeInfo:IData
{
    public static string TIME_CHANGE = "time-change";
    public int id;
    private long _lastRewardTime;
    public long lastRewardTime
    {
        get
        {
            return _lastRewardTime;
        }
        set
        {
            if (_lastRewardTime != value)
            {
                _lastRewardTime = value;
                changeProperty(TIME_CHANGE);
            }
        }
    }
}
