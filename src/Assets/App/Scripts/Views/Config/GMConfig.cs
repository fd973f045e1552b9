/// <summary>
/// Static settings for AI players; Clear restores AI_COUNT to -1 and AI_Career to RandomCareer.
/// </summary>
public class GMConfig
{
    /// <summary>
    /// -1正常 | 数值代表机器人数量
    /// </summary>
    public static int AI_COUNT = -1;
    public static CareerType AI_Career;

    internal static void Clear()
    {
        AI_Career = CareerType.RandomCareer;
        AI_COUNT = -1;
    }
}
