/*
 * Serializable record exposing Career, Id, ItemType and Weight as int properties over private
 * fields; the ItemType property reads and writes the field named type.
 */
using System;

[Serializable]
public class TrialConfig
{
    private int id;
    private ItemType propType1;
    private int propId1;
    private int weight;
    private int career;
    private int type;

    public int Career { get => career; set => career = value; }
    public int Id { get => id; set=>id=value; }
    public int ItemType { get => type; set=>type=value; }
    public int Weight { get => weight; set => weight = value; }
}
