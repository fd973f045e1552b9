// RankCmd switches with (RankType)((int)RankType % 2 + 1), so the two values are 1 and 2.
public enum RankType
{
    Kill = 1,
    Win = 2
}
