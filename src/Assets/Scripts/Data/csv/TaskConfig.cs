/*
 * Serializable task definition: TaskType, condition types with param and value lists, reward and
 * Vedio reward lists with their counts, and a VedioCount.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TaskConfig
{
    public int ID;

    public string Name;

    public TaskType Type;

    public List<TaskConditionType> Conditions;

    public List<int> ConditionParams;

    public List<int> ConditionValues;

    public List<int> Rewards;

    public List<int> RewardNums;

    public List<int> VedioRewards;

    public List<int> VedioRewardNums;

    public int VedioCount;
}
