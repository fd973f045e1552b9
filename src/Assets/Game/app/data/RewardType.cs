// RewardData.rewardType: 1 means a hero obtained ("恭喜获得", role status 2) in RewardMediator.
public static class RewardType
{
    public const int Role = 1;
}
