/// <summary>
/// 阵营分配与敌我判断: 每个玩家/AI 一个新阵营, Boss, 宝箱, 安全区各一个固定阵营
/// </summary>
public class CampComponent : IData, IComp
{
    public const int BOSS_CAMP = -1;
    public const int BOX_CAMP = -2;
    public const int SAFE_AREA_CAMP = -3;

    /// <summary>
    /// Starts at 0, so the first new camp is 1. Player camps are positive and never clash with the
    /// negative fixed camps.
    /// </summary>
    private int campCount;

    /// <summary>
    /// Each call returns the next integer, so every player or AI gets its own camp.
    /// </summary>
    public int GetNewCamp()
    {
        campCount++;
        return campCount;
    }

    public int GetBossCamp()
    {
        return BOSS_CAMP;
    }

    public int GetBoxCamp()
    {
        return BOX_CAMP;
    }

    public int GetSafeAreaCamp()
    {
        return SAFE_AREA_CAMP;
    }

    /// <summary>
    /// 两者都有阵营且阵营不同
    /// </summary>
    public static bool IsHostile(BaseEntity a, BaseEntity b)
    {
        // An entity without a CampElementComponent is neither hostile nor a teammate to anyone.
        CampElementComponent campA = a == null ? null : a.GetComponent<CampElementComponent>();
        CampElementComponent campB = b == null ? null : b.GetComponent<CampElementComponent>();
        return campA != null && campB != null && campA.Camp != campB.Camp;
    }

    /// <summary>
    /// 两者都有阵营且阵营相同
    /// </summary>
    public static bool IsTeammate(BaseEntity a, BaseEntity b)
    {
        CampElementComponent campA = a == null ? null : a.GetComponent<CampElementComponent>();
        CampElementComponent campB = b == null ? null : b.GetComponent<CampElementComponent>();
        return campA != null && campB != null && campA.Camp == campB.Camp;
    }
}
