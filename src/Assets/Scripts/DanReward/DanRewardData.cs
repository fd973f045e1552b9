/*
 * Holds one DanRewardInfo per dan level and finds entries by their config ID.
 */
using System.Collections.Generic;

public class DanRewardData
{
    public List<DanRewardInfo> list = new List<DanRewardInfo>();

    /// <summary>
    /// Linear search by config.ID, not by the id field; returns null when no entry matches.
    /// </summary>
    public DanRewardInfo GetDanRewardInfoById(int id)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].config.ID == id)
            {
                return list[i];
            }
        }
        return null;
    }
}
