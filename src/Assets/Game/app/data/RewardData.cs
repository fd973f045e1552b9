/*
 * Data holders for a reward grant: a list of RewardInfo entries, type fields and an optional
 * callback delegate. Count is a BigInteger, so amounts are not limited to a long.
 */
using System.Collections.Generic;
using System.Numerics;
using Newtonsoft.Json;
/// <summary>
/// 奖励数据
/// </summary>
public class RewardData : IData
{
    public int getType;
    public List<RewardInfo> rewardList;


    public int rewardType;
    public int boxType;
    public RewardHander hander;
    public delegate void RewardHander();
}

public class RewardInfo
{
    public int ItemId;
    public int Level;
    public int Quality;
    public BigInteger Count;
}
