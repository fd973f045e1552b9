/*
 * Shared constants: two activity durations and a twelve-entry array of rank tier names.
 */
using UnityEngine;


public class Constants
{
    public const int LimitTime = 1800; // 限时活动时长

    public const int WoodTime = 3600 * 10; // 软木活动时长

    public static string[] RankName = new string[] { "黑铁", "青铜", "白银", "黄金", "铂金", "钻石", "星耀", "大师", "最强王者","荣耀王者","国服最强","传奇" };

}
