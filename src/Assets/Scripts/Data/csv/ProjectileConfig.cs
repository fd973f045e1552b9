/*
 * Serializable projectile definition: resource and effect strings, Speed, RotateAngle, Time, a
 * MoveType, MaxLength and ModolRotateType; ProjectileType and BulletDisappearType are plain ints.
 */
using System;

[Serializable]
public class ProjectileConfig
{
    public int ID;

    public int ProjectileType;

    public string Name;

    public string Res;

    public string FX;

    public string SFX;

    public string BlastFX;

    public float Speed;

    public float RotateAngle;

    public float Time;

    public MoveType Type;

    public float MaxLength;

    public int BulletDisappearType;

    public ModolRotateType ModolRotateType;
}
