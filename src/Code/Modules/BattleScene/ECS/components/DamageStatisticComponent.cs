/*
 * Builds Boss-mode damage rankings from each non-Boss player's DamageStatisticSelementComponent.
 * The same component instances are kept in the array, so when DamageComponent adds to BossDamage,
 * RefreshRank sees the new totals directly.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Boss 模式的伤害排行: 除 Boss 外每个角色一项, 按对 Boss 的伤害从高到低排名
/// </summary>
public class DamageStatisticComponent : IData, IComp
{
    public const string RANK_CHANGE = "rank-change";

    public DamageStatisticSelementComponent[] damageStatistic;

    public void InitData(List<BattleEntity> players, BattleEntity boss)
    {
        List<DamageStatisticSelementComponent> list = new List<DamageStatisticSelementComponent>();
        for (int i = 0; i < players.Count; i++)
        {
            // The Boss is excluded, so it never gets a rank.
            if (players[i] == boss)
            {
                continue;
            }
            DamageStatisticSelementComponent statistic = players[i].GetComponent<DamageStatisticSelementComponent>();
            statistic.nick = players[i].nick;
            list.Add(statistic);
        }
        damageStatistic = list.ToArray();
        RefreshRank();
    }

    /// <summary>
    /// 按伤害重新排名(伤害相同保持原顺序)
    /// </summary>
    public void RefreshRank()
    {
        // Calls made before InitData do nothing.
        if (damageStatistic == null)
        {
            return;
        }
        // LINQ ordering is stable. With damages 500 (A), 500 (B) and 300, A keeps rank 1 over B
        // because it was earlier in the previous order.
        damageStatistic = damageStatistic.OrderByDescending(s => s.BossDamage).ToArray();
        for (int i = 0; i < damageStatistic.Length; i++)
        {
            // Ranks start at 1, and each entry commits so its own listeners update.
            damageStatistic[i].Rank = i + 1;
            damageStatistic[i].commit();
        }
        changeProperty(RANK_CHANGE);
        commit();
    }
}
