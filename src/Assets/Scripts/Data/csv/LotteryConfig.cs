/*
 * Serializable lottery entry: an item, its count, and a Weight that starts at zero.
 */
using System;

[Serializable]
public class LotteryConfig
{
    public int ID;

    public int ItemId;

    public int ItemNum;

    private int weight = 0;
    public int Weight { get => weight; set => weight = value; }
}
