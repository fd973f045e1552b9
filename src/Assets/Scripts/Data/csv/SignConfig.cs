/*
 * Serializable record with a Group, item and Vedio reward lists with their counts, a DeviceType
 * string, and plain and Signed versions of an icon and a tip.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SignConfig
{
    public int ID;

    public int Group;

    public List<int> Items;

    public List<int> Nums;

    public List<int> VedioRewards;

    public List<int> VedioRewardNums;

    public string DeviceType;

    public string Icon;

    public string Tips;

    public string SignedIcon;

    public string SignedTips;
}
