/*
 * Serializable effect definition: target, EffectType, affected skill IDs, a base value plus
 * per-level increase, ValueType and CompelMoveType enums, buff IDs, Fx and a projectile ID.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class EffectConfig
{
    public int ID;

    public int Target;

    public EffectType Type;

    public List<int> TargetSkills;

    public float BaseValue;

    public float LvUpValue;

    public EffectValueType ValueType;

    public CompelMoveType CompelMoveType;

    public List<int> Buff;

    public string Fx;

    public int ProjectoleId;

    public string Des;
}
