/*
 * Serializable skill definition that implements IWeight. It holds a cooldown and its per-level
 * reduction, a targeting shape with growth values, and pre-cast and cast phases, each with a time,
 * a motion and effects. It also holds hit timings, a max level, a NextStepId link, and typed
 * actions with their values.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class SkillConfig :IWeight
{
    public int ID;

    public string Name;

    public string Des;

    public int Index;

    public string Icon;

    public CastType CastType;

    public float CD;

    public float LvUpCDReduce;

    public List<int> Conditions;

    public IndicateType Indicate;

    public float IndicateRange;

    public FindRangeType FindRangeType;

    public float Range;

    public int LvUpRange;

    public float Angle;

    public float LvUpAngle;

    public float SpeedRate;

    public float PreCastTime;

    public MotionState PreCastMotion;

    public string PreCastFX;

    public string PreCastSFX;

    public int PreCastInterrupt;

    public float CastTime;

    public MotionState CastMotion;

    public FXOccasion FXOccasion;

    public float FXStartTime;

    public FXType FXType;

    public float FXTime;

    public string CastFX;

    public List<string> HitSFX;

    public int CastInterrupt;

    public List<float> HitTimes;

    public float SpasticityTime;

    public List<int> PreCastEffects;

    /// <summary>
    /// Nested list: each inner list is a separate group of effect IDs.
    /// </summary>
    public List<List<int>> Effects;

    public int MaxLevel;

    /// <summary>
    /// Backs Weight and starts at zero.
    /// </summary>
    private int weight = 0;

    public int NextStepId;

    public SkillType SkillType;

    public List<ActionType> Actions;

    public List<List<float>> ActionValues;

    public int Weight { get => weight; set => weight = value; }
}
