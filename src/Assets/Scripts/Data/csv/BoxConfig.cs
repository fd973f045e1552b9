/*
 * Serializable box entry with an item, count, level, quality and level range; Weight implements
 * IWeight over a private field that starts at zero.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BoxConfig : IWeight
{
    public int ID;

    public int BoxID;

    public List<int> LevelRange;

    public string Name;

    public int ItemId;

    public int ItemNum;

    public int Level;

    public int Quality;

    private int weight = 0;
    public int Weight { get => weight; set => weight = value; }
}
