/*
 * Saved sign1 progress: the group, the count of days signed, the last sign time in ticks and one
 * Sign1Info per day. signDay raises no event; StateChange raises STATE_CHANGE on demand.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sign1Data : IData
{
    public static string STATE_CHANGE = "state-change";
    public int group;

    private int _signDay;
    public int signDay
    {
        get { return _signDay; }
        set
        {
            if (value != _signDay)
            {
                _signDay = value;
            }
        }
    }

    public long lastSignTime;
    public List<Sign1Info> list = new List<Sign1Info>();

    public void StateChange()
    {
        changeProperty(STATE_CHANGE);
    }
}
