/*
 * Serializable buff definition: display strings, buff type, effect kind and trigger time, a
 * targeting shape with range and angle plus their per-level growth, effect IDs, Time, LvTime,
 * Interval and an Fx string.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class BuffConfig
{
    public int ID;

    public string Name;

    public string Des;

    public string IconUrl;

    public BuffType Type;

    public BuffEffectType EffectType;

    public ExecuteTime Occasion;

    public FindRangeType FindRangeType;

    public float Range;

    public int LvUpRange;

    public float Angle;

    public float LvUpAngle;

    public List<int> Effect;

    public float Time;

    public float LvTime;

    public float Interval;

    public string Fx;
}
