/*
 * Serializable PlayerExpConfig row: an Exp value, a LevelReward list and a VedioRewards list, each
 * with a matching Nums list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerExpConfig
{
    public int ID;

    public int Exp;

    public List<int> LevelReward;

    public List<int> LevelRewardNums;

    public List<int> VedioRewards;

    public List<int> VedioRewardNums;
}
