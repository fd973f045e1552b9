/*
 * Serializable sign-in progress holding the group, the day count and the last sign time in
 * DateTime ticks; only a real change of day raises DAY_CHANGE, which the sign views listen to.
 */
using Newtonsoft.Json;
using UnityEngine;

public class SignInfo : IData
{
    public static string DAY_CHANGE = "day-change";

    public int group;

    private int _day;
    public int day
    {
        get { return _day; }
        set 
        {
            if (value != _day)
            {
                _day = value;
                changeProperty(DAY_CHANGE);
            }
        }
    }

    public long lastSignTime;
    public SignInfo()
    {
    }
}
