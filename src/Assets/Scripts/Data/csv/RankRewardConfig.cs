/*
 * Serializable reward row with a RankType, a CareerType, a rank number, and Rewards and Nums
 * lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RankRewardConfig
{
    public int ID;

    public RankType Type;

    public CareerType Career;

    public int Rank;

    public List<int> Rewards;

    public List<int> Nums;
}
