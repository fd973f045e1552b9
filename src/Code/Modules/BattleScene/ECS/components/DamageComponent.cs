/*
 * Queues damage and healing from skill effects and settles them in order through ShowDamage. Each
 * entry clamps hp between 0 and max. The role's near-death item may save it. The entry then
 * notifies floating text and credits the real attacker by following cast entities back to their
 * owner. It also counts the player's skill hits and damage dealt to the Boss. A lethal result
 * either runs role death (kill credit, experience, daily task progress, plunder, kill message,
 * MVP, and Boss-mode or ranking prompts) or breaks a box into pickable loot.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全场共用的伤害结算: 技能效果先 AddDamage, 再 ShowDamage 依次结算;
/// 改血量, 通知飘字, 统计技能命中与对 Boss 的伤害, 处理宝箱被打破和角色死亡
/// </summary>
public class DamageComponent : IData, IComp
{
    public const string SHOW_DAMAGE = "show-damage";
    const string LEVEL_UP_FX = "Battle/Prefabs/SpecialEffects/16_FX_YD_shengji";

    private GameApp app;
    private BattleData battleData;
    private List<DamageInfo> damages = new List<DamageInfo>();
    //结算中又触发的伤害(如消失时的buff)排到队尾, 由本次结算一并处理
    private bool isShowing;

    public DamageComponent(GameApp app, BattleData battleData)
    {
        this.app = app;
        this.battleData = battleData;
    }

    public void AddDamage(DamageInfo info)
    {
        damages.Add(info);
    }

    public void ShowDamage()
    {
        // Re-entrant calls return at once. Anything they queued is picked up by the outer loop
        // below.
        if (isShowing)
        {
            return;
        }
        isShowing = true;
        try
        {
            while (damages.Count > 0)
            {
                DamageInfo info = damages[0];
                damages.RemoveAt(0);
                // Damage queued while this entry is applied is appended and handled in the same
                // call.
                ApplyDamage(info);
            }
        }
        finally
        {
            // Reset even if an entry throws, so later calls can run again. Unprocessed entries
            // stay queued.
            isShowing = false;
        }
    }

    private void ApplyDamage(DamageInfo info)
    {
        BaseEntity target = info.target;
        if (target == null)
        {
            return;
        }
        CurrentAttributeComponent current = target.GetComponent<CurrentAttributeComponent>();
        AttributeComponent attribute = target.GetComponent<AttributeComponent>();
        // Targets that are already dead are skipped, so a corpse cannot be hit again or killed
        // twice.
        if (current == null || attribute == null || BattleEntityComponent.IsDead(target))
        {
            return;
        }

        // Invincible hits still go through and raise a 0 floating number, but leave hp unchanged.
        float value = info.damageType == DamageType.Invincible ? 0 : info.value;
        float before = current.hp;
        // Example: hp 30 with value -50 clamps to 0. Healing can never exceed maxHpValue.
        current.hp = Mathf.Clamp(before + value, 0, attribute.maxHpValue);
        BattleEntity role = target as BattleEntity;
        if (role != null && current.hp <= 0)
        {
            //濒死道具: 保住一口血
            PropComponent prop = role.GetComponent<PropComponent>();
            if (prop != null && prop.nearDeathItem.Count > 0)
            {
                // If the item leaves hp above 0, the death handling below is skipped for this hit.
                prop.useNearDeathItem(role);
            }
        }
        current.commit();

        if (role != null)
        {
            changeProperty(SHOW_DAMAGE, value, info.damageType, role);
            commit();
        }

        BattleEntity attacker = GetAttacker(info.source);
        CountSkillHit(info, attacker, target, value);
        // Credits only the hp actually lost. A 50 hit on a Boss with 30 hp counts as 30.
        CountBossDamage(target, attacker, before - current.hp);

        if (current.hp > 0)
        {
            return;
        }
        if (role != null)
        {
            OnRoleDead(role, attacker);
        }
        else if (target is BoxEntity)
        {
            OnBoxBroken((BoxEntity)target);
        }
    }

    /// <summary>
    /// 伤害的归属角色: 子弹/警告算到放出它的角色身上, 安全区等没有归属
    /// </summary>
    private static BattleEntity GetAttacker(BaseEntity source)
    {
        // Follows a chain of cast entities back to the first entity that is not one. If that is
        // not a BattleEntity, the result is null.
        while (source is CastEntity)
        {
            source = ((CastEntity)source).source;
        }
        return source as BattleEntity;
    }

    private void CountSkillHit(DamageInfo info, BattleEntity attacker, BaseEntity target, float value)
    {
        // Counts only damage (negative values) from the local player's skills on other entities.
        // Heals and self-hits are ignored.
        if (attacker == null || attacker != battleData.playerInfo || target == attacker || info.skill == null || value >= 0)
        {
            return;
        }
        int count;
        // A missing key leaves count at 0, so the first hit stores 1.
        battleData.skillHitCount.TryGetValue(info.skill.id, out count);
        battleData.skillHitCount[info.skill.id] = count + 1;
    }

    private void CountBossDamage(BaseEntity target, BattleEntity attacker, float lostHp)
    {
        if (battleData.battleType != BattleType.Boss || target != battleData.bossInfo || attacker == null || lostHp <= 0)
        {
            return;
        }
        DamageStatisticSelementComponent statistic = attacker.GetComponent<DamageStatisticSelementComponent>();
        statistic.BossDamage += lostHp;
        statistic.commit();
        // The ranking is re-sorted after every hit on the Boss.
        battleData.damageStatisticComponent.RefreshRank();
    }

    private void OnRoleDead(BattleEntity role, BattleEntity killer)
    {
        RoleStatusComponent status = role.GetComponent<RoleStatusComponent>();
        status.isDead = true;
        status.isMove = 0;
        status.commit();
        // Pending actions and all buffs are cleared so the dead role stops acting and stops being
        // affected.
        role.CleanAction();
        BuffComponent buffComponent = role.GetComponent<BuffComponent>();
        buffComponent.RemoveAllBuff();
        buffComponent.commit();

        role.GetComponent<CurrentAttributeComponent>().DeadCount++;
        if (killer != null && killer != role)
        {
            CurrentAttributeComponent killerAttribute = killer.GetComponent<CurrentAttributeComponent>();
            killerAttribute.killCount++;
            AddKillExp(killer, killerAttribute);
            killerAttribute.commit();
            if (killer == battleData.playerInfo)
            {
                new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Total_Kill, 0, 1);
                //连杀: 本局第2次起的击杀(同 BroadcastMediator 的 kill2..kill10)
                if (killerAttribute.killCount >= 2)
                {
                    // Counts every kill from the second in this match onward, one per kill.
                    new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Combo_Kill, 0, 1);
                }
            }
        }
        else
        {
            // Self-kills are treated like deaths with no killer: items drop on the ground and the
            // message says "eliminated".
            killer = null;
        }

        DropPlunder(role, killer);
        ShowKillMessage(role, killer);
        battleData.entityComponent.RefreshMVP();

        string killerNick = killer != null ? killer.nick : "";
        if (battleData.battleType == BattleType.Boss)
        {
            if (role == battleData.bossInfo)
            {
                battleData.ShowKillBossTip(killerNick);
                battleData.commit();
            }
            else if (role == battleData.playerInfo)
            {
                battleData.ShowBossRevive();
                battleData.commit();
            }
            // Boss mode ends here, so enemyCount and Ranking are not touched.
            return;
        }

        if (role != battleData.playerInfo && battleData.mapInfo != null && battleData.mapInfo.enemyCount > 0)
        {
            battleData.mapInfo.enemyCount--;
        }
        if (role == battleData.playerInfo)
        {
            //名次 = 还活着的人数 + 1
            battleData.Ranking = battleData.entityComponent.GetAliveCount() + 1;
            battleData.ShowRevive(killerNick);
            battleData.commit();
        }
    }

    /// <summary>
    /// 击杀得一级的经验(gameConfig[12]); 经验满了升级(同 GM 的升级: 下一级要 gameConfig[12] + (等级-1) * gameConfig[13]),
    /// 每升一级多一次选技能的机会, 玩家没有待选的技能时弹出选择
    /// </summary>
    private void AddKillExp(BattleEntity killer, CurrentAttributeComponent attribute)
    {
        int levelExp = app.configData.gameConfig[12].Value;
        int levelExpAdd = app.configData.gameConfig[13].Value;
        if (attribute.maxExp <= 0)
        {
            // Filled in lazily the first time it is needed. Example: at level 1 with values 100
            // and 50, maxExp is 100.
            attribute.maxExp = levelExp + (attribute.level - 1) * levelExpAdd;
        }
        int skillCount = attribute.SkillCount;
        attribute.exp += levelExp;
        // The loop allows several level-ups from one kill. Continuing the example, exp 100 reaches
        // 100, so exp becomes 0, level 2, maxExp 150 and SkillCount goes up by 1.
        while (attribute.exp >= attribute.maxExp)
        {
            attribute.exp -= attribute.maxExp;
            attribute.level++;
            attribute.maxExp = levelExp + (attribute.level - 1) * levelExpAdd;
            attribute.SkillCount++;
            killer.PlayerFollowFx(LEVEL_UP_FX, 10);
            killer.commit();
        }
        // Opens the selection only if none was pending before this kill, so an open selection is
        // not requested again.
        if (killer == battleData.playerInfo && skillCount == 0 && attribute.SkillCount > 0)
        {
            new GetSelectSkillsCmd(app).Send(killer);
        }
    }

    /// <summary>
    /// 死者掠夺到的物品: 有击杀者则飞向击杀者, 否则掉在原地
    /// </summary>
    private void DropPlunder(BattleEntity role, BattleEntity killer)
    {
        if (role.drops.Count == 0)
        {
            return;
        }
        Vector3 pos = role.GetComponent<MoveComponent>().pos;
        List<ItemInfo> items = new List<ItemInfo>(role.drops);
        // Cleared before distribution so the items now belong only to the killer or to the ground.
        role.drops.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            if (killer != null)
            {
                killer.drops.Add(items[i]);
                battleData.entityComponent.AddItem(killer, items[i], pos);
            }
            else
            {
                // Each item lands at its own point from Utils.GetRandomPointInRange around the
                // corpse, using 0.5 and 1.5.
                battleData.entityComponent.AddCanPickItem(new PickItemEntity(items[i], Utils.GetRandomPointInRange(pos, 0.5f, 1.5f)));
            }
        }
    }

    private void ShowKillMessage(BattleEntity role, BattleEntity killer)
    {
        string text = killer != null
            ? string.Format("{0} 击败了 {1}\n", killer.nick, role.nick)
            : string.Format("{0} 被淘汰了\n", role.nick);
        battleData.messageComponent.ShowMessage(text);
        battleData.messageComponent.commit();
    }

    /// <summary>
    /// 宝箱被打破: 开箱(ItemUtils.OpenBox)摇到的物品散落在宝箱周围
    /// </summary>
    private void OnBoxBroken(BoxEntity box)
    {
        Vector3 pos = box.GetComponent<MoveComponent>().pos;
        List<RewardInfo> drops = new List<RewardInfo>();
        // Rolls rewards from the box config into drops. Each reward becomes a new item placed near
        // the box.
        ItemUtils.OpenBox(app, box.config, drops);
        for (int i = 0; i < drops.Count; i++)
        {
            ItemInfo item = ItemUtils.CreateItem(app, drops[i].ItemId, (int)drops[i].Count, drops[i].Level, drops[i].Quality);
            battleData.entityComponent.AddCanPickItem(new PickItemEntity(item, Utils.GetRandomPointInRange(pos, 0.5f, 1.5f)));
        }
    }
}
