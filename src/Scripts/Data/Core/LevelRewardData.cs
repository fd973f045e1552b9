/*
 * Holds the level reward entries that are saved and loaded as one JSON document.
 */
using System.Collections.Generic;

public class LevelRewardData
{
    public List<LevelRewardInfo> list = new List<LevelRewardInfo>();
}
