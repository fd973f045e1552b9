// RewardData.getType: 0 shows the rewards at once (RewardMediator), other values open a box first.
public static class GetRewardType
{
    public const int Bag = 0;
}
