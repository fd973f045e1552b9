/*
 * Keeps the battlefield's players, boxes, prop spawns and safe area, and drives them each frame
 * and each second. At the start of every frameUpdate it rebuilds a table of squared distances
 * between all players and boxes. GetDistance, GetClosestEntity and the buff range queries read
 * that table. Kills feed RefreshMVP. After all entities update, CheckGameOver decides a winner,
 * which either plays a win action or moves straight to settlement. The component is also attached
 * to each box so box buffs can run range queries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战场上的实体: 角色, 宝箱, 道具刷新点, 安全区; 每帧的距离表, 最近目标与范围查找, MVP,
/// 每帧/每秒更新, 以及胜负判定(胜者播放胜利动作, 之后进入结算)
/// </summary>
public class BattleEntityComponent : IData, IComp, UpdateAble
{
    public const string ADD_PLAYER = "add-player";
    public const string REMOVE_PLAYER = "remove-player";
    public const string ADD_BOX = "add-box";
    public const string ADD_ITEM = "add-item";
    public const string ADD_CAN_PICK_ITEM = "add-can-pick-item";
    public const string MVP_CHANGE = "mvp-change";

    //GetRangeEntity 的查找类型(位标记)
    public const int GRID_PLAYER = 1;
    /// <summary>
    /// Flags combine: GRID_PLAYER | GRID_BOX (3) searches both lists.
    /// </summary>
    public const int GRID_BOX = 1 << 1;

    //胜利动作时长
    private const float WIN_ACTION_TIME = 4f;

    public List<BattleEntity> players = new List<BattleEntity>();
    public List<BoxEntity> boxes = new List<BoxEntity>();
    public List<PropSpawn> props = new List<PropSpawn>();
    public SafeAreaEntity safeAreaEntity;

    //本帧角色与宝箱两两之间距离的平方(distanceEntities.Count 行 x 列)
    public List<float> distances = new List<float>();
    /// <summary>
    /// Players first, then boxes. An entity's position in this list is its row and column in
    /// distances.
    /// </summary>
    private List<BaseEntity> distanceEntities = new List<BaseEntity>();
    /// <summary>
    /// Maps an entity to its index. Entities missing from it, such as bullets or anything added
    /// after this frame's rebuild, get their distance computed directly.
    /// </summary>
    private Dictionary<BaseEntity, int> distanceIndex = new Dictionary<BaseEntity, int>();

    private BattleData battleData;
    private BattleEntity mvp;
    private bool isGameOver;

    public BattleEntityComponent(BattleData battleData)
    {
        this.battleData = battleData;
    }

    /// <summary>
    /// 已死亡(血量为 0 或已标记死亡)
    /// </summary>
    public static bool IsDead(BaseEntity entity)
    {
        // Either check is enough: hp at or below 0, or the dead flag set by DamageComponent.
        CurrentAttributeComponent current = entity.GetComponent<CurrentAttributeComponent>();
        if (current != null && current.IsDead)
        {
            return true;
        }
        RoleStatusComponent status = entity.GetComponent<RoleStatusComponent>();
        return status != null && status.isDead;
    }

    public void AddPlayer(BattleEntity player)
    {
        // Duplicates are ignored, so ADD_PLAYER fires once per player.
        if (!players.Contains(player))
        {
            players.Add(player);
            changeProperty(ADD_PLAYER, player);
        }
    }

    public void RemovePlayer(BattleEntity player)
    {
        // REMOVE_PLAYER fires only when the player was actually in the list.
        if (players.Remove(player))
        {
            changeProperty(REMOVE_PLAYER, player);
        }
    }

    public void AddBox(BoxEntity box)
    {
        //宝箱身上的范围buff要用本组件查找目标
        if (box.GetComponent<BattleEntityComponent>() == null)
        {
            // Attaches this same instance to the box, and only if the box has none yet.
            box.AddComponent(this);
        }
        // Boxes are not checked for duplicates, unlike players.
        boxes.Add(box);
        changeProperty(ADD_BOX, box);
    }

    /// <summary>
    /// 物品从 pos 飞向 owner(已归 owner 所有)
    /// </summary>
    public void AddItem(BattleEntity owner, ItemInfo itemInfo, Vector3 pos)
    {
        // Only notifies and flushes at once. Adding the item to the owner's drops is the caller's
        // job, as DropPlunder does.
        changeProperty(ADD_ITEM, owner, itemInfo, pos);
        commit();
    }

    /// <summary>
    /// 地上出现可拾取的物品
    /// </summary>
    public void AddCanPickItem(PickItemEntity pickItem)
    {
        changeProperty(ADD_CAN_PICK_ITEM, pickItem);
        commit();
    }

    /// <summary>
    /// Only players are counted; boxes never affect the alive count or the end of a match.
    /// </summary>
    public int GetAliveCount()
    {
        int count = 0;
        for (int i = 0; i < players.Count; i++)
        {
            if (!IsDead(players[i]))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 两实体距离的平方(取本帧距离表, 表中没有则现算)
    /// </summary>
    public float GetDistance(BaseEntity a, BaseEntity b)
    {
        int indexA;
        int indexB;
        if (distanceIndex.TryGetValue(a, out indexA) && distanceIndex.TryGetValue(b, out indexB))
        {
            // Row-major lookup. With 3 entities, the pair (1, 2) is at index 1 * 3 + 2 = 5.
            return distances[indexA * distanceEntities.Count + indexB];
        }
        // Squared, like the table values, so callers must compare against squared ranges.
        return Vector3.SqrMagnitude(a.GetComponent<MoveComponent>().pos - b.GetComponent<MoveComponent>().pos);
    }

    private void RefreshDistances()
    {
        // Rebuilt from scratch each frame, so values reflect positions at the start of the frame
        // even if entities move during it.
        distanceEntities.Clear();
        distanceIndex.Clear();
        distanceEntities.AddRange(players);
        distanceEntities.AddRange(boxes);
        int count = distanceEntities.Count;
        for (int i = 0; i < count; i++)
        {
            distanceIndex[distanceEntities[i]] = i;
        }
        distances.Clear();
        for (int i = 0; i < count * count; i++)
        {
            // The diagonal stays 0; only pairs with j > i are computed and then mirrored, halving
            // the work.
            distances.Add(0);
        }
        for (int i = 0; i < count; i++)
        {
            Vector3 pos = distanceEntities[i].GetComponent<MoveComponent>().pos;
            for (int j = i + 1; j < count; j++)
            {
                float distance = Vector3.SqrMagnitude(pos - distanceEntities[j].GetComponent<MoveComponent>().pos);
                distances[i * count + j] = distance;
                distances[j * count + i] = distance;
            }
        }
    }

    /// <summary>
    /// 离 self 最近的、活着的、与 self 敌对且满足 filter 的角色或宝箱
    /// </summary>
    public BaseEntity GetClosestEntity(BaseEntity self, Func<BaseEntity, bool> filter)
    {
        BaseEntity closest = null;
        float minDistance = float.MaxValue;
        // Players are checked before boxes. Because the comparison below is strict, a tie keeps
        // whichever came first.
        List<BaseEntity> candidates = new List<BaseEntity>(players);
        candidates.AddRange(boxes);
        for (int i = 0; i < candidates.Count; i++)
        {
            BaseEntity entity = candidates[i];
            // An entity without a camp is never hostile, so it can never be picked. Returns null
            // when nothing qualifies.
            if (entity == self || IsDead(entity) || !CampComponent.IsHostile(self, entity) || !filter(entity))
            {
                continue;
            }
            float distance = GetDistance(self, entity);
            if (distance < minDistance)
            {
                minDistance = distance;
                closest = entity;
            }
        }
        return closest;
    }

    /// <summary>
    /// 活着且在范围内的实体; gridType 为位标记: 1 角色, 2 宝箱
    /// </summary>
    public List<BaseEntity> GetRangeEntity(Func<MoveComponent, bool> isInRange, int gridType)
    {
        // Dead entities are skipped. Players are listed before boxes in the result.
        List<BaseEntity> result = new List<BaseEntity>();
        if ((gridType & GRID_PLAYER) != 0)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (!IsDead(players[i]) && isInRange(players[i].GetComponent<MoveComponent>()))
                {
                    result.Add(players[i]);
                }
            }
        }
        if ((gridType & GRID_BOX) != 0)
        {
            for (int i = 0; i < boxes.Count; i++)
            {
                if (!IsDead(boxes[i]) && isInRange(boxes[i].GetComponent<MoveComponent>()))
                {
                    result.Add(boxes[i]);
                }
            }
        }
        return result;
    }

    public bool IsMVP(BattleEntity entity)
    {
        // Both are false for null, so IsNotMVP is not simply the negation of IsMVP.
        return entity != null && entity == mvp;
    }

    public bool IsNotMVP(BattleEntity entity)
    {
        return entity != null && entity != mvp;
    }

    /// <summary>
    /// MVP 为击杀数最多的角色(击杀数相同时保持原 MVP)
    /// </summary>
    public void RefreshMVP()
    {
        BattleEntity best = mvp;
        // With no MVP yet the bar starts at 0, so a player with no kills never becomes MVP.
        int bestKill = mvp != null ? mvp.GetComponent<CurrentAttributeComponent>().killCount : 0;
        for (int i = 0; i < players.Count; i++)
        {
            int killCount = players[i].GetComponent<CurrentAttributeComponent>().killCount;
            // Strict comparison: a challenger must exceed the current MVP's count. Catching up at
            // 3 against 3 keeps the old MVP, while reaching 4 takes over.
            if (killCount > bestKill)
            {
                best = players[i];
                bestKill = killCount;
            }
        }
        if (best != mvp)
        {
            mvp = best;
            changeProperty(MVP_CHANGE);
            commit();
        }
    }

    public bool isInSafeArea(Vector3 pos)
    {
        // With no safe area, every position counts as safe.
        return safeAreaEntity == null || safeAreaEntity.IsInSafeArea(pos);
    }

    public void frameUpdate(float delta)
    {
        // Must run before any entity update so this frame's lookups read current distances.
        RefreshDistances();
        //角色在更新中可能被移出战场, 遍历副本
        BattleEntity[] list = players.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            // Skips players that an earlier player's update removed during this frame.
            if (players.Contains(list[i]))
            {
                list[i].frameUpdate(delta);
            }
        }
        for (int i = 0; i < boxes.Count; i++)
        {
            boxes[i].frameUpdate(delta);
        }
        if (safeAreaEntity != null)
        {
            safeAreaEntity.frameUpdate(delta);
        }
        CheckGameOver();
    }

    public void secondUpdate()
    {
        BattleEntity[] list = players.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            // Iterates a copy without a membership check, so a player removed mid-loop still gets
            // this tick.
            list[i].secondUpdate();
        }
    }

    /// <summary>
    /// 胜负判定: Boss 模式 Boss 死亡时玩家方胜; 其他模式只剩一人存活时其获胜(玩家获胜名次为 1)。
    /// 胜者播放胜利动作, 结束后进入结算; 无人存活时直接结算
    /// </summary>
    private void CheckGameOver()
    {
        // Runs at most once per match, and only while the state is Fight.
        if (isGameOver || battleData.state != GameState.Fight)
        {
            return;
        }
        BattleEntity winner;
        if (battleData.battleType == BattleType.Boss)
        {
            if (battleData.bossInfo == null || !IsDead(battleData.bossInfo))
            {
                return;
            }
            // Ranking is forced to 1 even if the winner returned is the dead player.
            winner = GetBossModeWinner();
            //Boss 倒下即玩家一方获胜(同 GM 的击杀: 名次记为 1)
            battleData.Ranking = 1;
        }
        else
        {
            // Ends the match when one player or none is left.
            if (GetAliveCount() > 1)
            {
                return;
            }
            winner = players.Find(p => !IsDead(p));
            // Ranking is set only when the local player wins. Otherwise the value recorded when
            // the player died stands.
            if (winner != null && winner == battleData.playerInfo)
            {
                battleData.Ranking = 1;
            }
        }

        isGameOver = true;
        if (winner != null)
        {
            // Settlement follows after the win action, which runs for WIN_ACTION_TIME seconds.
            winner.AddAction(new PlayWinAction(battleData, winner, WIN_ACTION_TIME));
        }
        else
        {
            // No survivor (or a null player in Boss mode) skips the win action and settles at
            // once.
            battleData.ShowSettlement = true;
            battleData.state = GameState.Settlement;
            battleData.commit();
        }
    }

    /// <summary>
    /// 玩家活着则为玩家, 否则为玩家活着的队友, 都不在则仍为玩家
    /// </summary>
    private BattleEntity GetBossModeWinner()
    {
        BattleEntity player = battleData.playerInfo;
        // Returns null when there is no player, which leads CheckGameOver straight to settlement.
        if (player == null || !IsDead(player))
        {
            return player;
        }
        BattleEntity mate = players.Find(p => !IsDead(p) && CampComponent.IsTeammate(p, player));
        return mate != null ? mate : player;
    }
}
