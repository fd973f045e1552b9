/*
 * Serializable IWeight entry with a RankType, InitParam and UpRange lists, and a Weight that
 * starts at zero.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RankAIConfig : IWeight
{
    public int ID;

    public RankType Type;

    public List<int> InitParam;

    public List<int> UpRange;

    private int weight = 0;
    public int Weight { get => weight; set => weight = value; }
}
