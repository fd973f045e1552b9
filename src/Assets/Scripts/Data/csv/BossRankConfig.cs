/*
 * Serializable record pairing a rank and an item with Rewards and Nums integer lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BossRankConfig
{
    public int ID;

    public int Rank;

    public int ItemId;

    public List<int> Rewards;

    public List<int> Nums;
}
