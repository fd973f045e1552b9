/*
 * Base for behaviour tree leaves that chase a target. GetTarget picks a target based on battle
 * mode and stores it in the working data. AIFightRate may drop that target at random and start a
 * search cooldown. SetNavePath plans a NavMesh path to the target's edge and sets isMove, so
 * RoleMoveAction walks the path. UseSkill aims and fires a skill and adds its timing to
 * attackingTime.
 */
using UnityEngine;
using UnityEngine.AI;

public class ChaseBase: BTActionLeaf
{
    public ChaseBase(string name) : base(name) {
    }

    protected void GetTarget(AIEntityWorkingData thisData)
    {
        // PVP takes precedence; otherwise a player that is the boss hunts battle entities, and any
        // other player goes for boxes and then the boss.
        if (thisData.battleData.battleType == BattleType.PVP)
        {
            thisData.target = FindPvpTarget(thisData);
        }
        else if (thisData.battleData.IsBoss(thisData.player))
        {
            thisData.target = FindBossTarget(thisData);
        }
        else
        {
            thisData.target = FindMateTarget(thisData);
        }
    }

    /// <returns>返回Pvp玩法中最近的角色，没有则返回最近的宝箱</returns>
    protected BaseEntity FindPvpTarget(AIEntityWorkingData thisData)
    {
        BaseEntity target;
        target = thisData.battleData.entityComponent.GetClosestEntity(thisData.player, isBattleEntity);
        if (target == null)
        {
            target = thisData.battleData.entityComponent.GetClosestEntity(thisData.player, t => t is BoxEntity);
        }
        return target;
    }

    private BaseEntity FindBossTarget(AIEntityWorkingData thisData)
    {
        return thisData.battleData.entityComponent.GetClosestEntity(thisData.player, isBattleEntity);
    }

    protected BaseEntity FindMateTarget(AIEntityWorkingData thisData)
    {
        //优先寻找宝箱
        BaseEntity target = null;
        // Only boxes still alive are candidates, and one is picked at random rather than by
        // distance.
        var boxes = thisData.battleData.entityComponent.boxes.FindAll(box => box.GetComponent<CurrentAttributeComponent>().IsAlive);
        if(boxes.Count > 0)
        {
            target = Utils.GetRandomInList<BoxEntity>(boxes);
        }
        //没有宝箱则以Boss为目标
        if (target == null)
        {
            // With no live box, the target is the boss, which is null if the battle has none.
            target = thisData.battleData.bossInfo;
        }
        return target;
    }

    private bool isBattleEntity(BaseEntity target)
    {
        return target is BattleEntity;
    }

    private bool isBossEntity(BaseEntity target)
    {
        return target is BattleEntity;
    }


    protected bool AIFightRate(AIEntityWorkingData thisData)
    {
        //计算追踪攻击军队率
        if (thisData.player.aIConfig.MustFightCount >= thisData.battleData.mapInfo.enemyCount)
        {
            // When MustFightCount is at least the map's enemy count, the AI always fights.
            return true;
        }
        if (thisData.target is BattleEntity)
        {
            var targetEntity = thisData.target as BattleEntity;
            // Targets with an aIConfig are judged by AIFightRate; targets without one are judged
            // by FightPlayerRate.
            if (targetEntity.aIConfig != null)
            {
                // A roll below 100 minus the rate drops the target. With AIFightRate 30, any roll
                // under 70 gives up, clears the target, and sets a random SearchCd up to the
                // configured cap.
                if (Utils.CountRoundRandom(0, 100) < 100 - thisData.player.aIConfig.AIFightRate)
                {
                    thisData.SearchCd = Utils.CountRoundRandom(0, thisData.player.aIConfig.SearchCd);
                    thisData.target = null;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (Utils.CountRoundRandom(0, 100) < 100 - thisData.player.aIConfig.FightPlayerRate)
                {
                    thisData.SearchCd = Utils.CountRoundRandom(0, thisData.player.aIConfig.SearchCd);
                    thisData.target = null;
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        // Targets that are not battle entities, such as boxes, are always fought.
        return true;
    }


    protected void UseSkill(AIEntityWorkingData thisData, BattleEntity playerInfo, BaseEntity target, SkillInfo skillInfo)
    {
        // Old targets are cleared before new ones are set from the caster's position.
        skillInfo.skillTarget.Clear();
        MoveComponent moveComponent = playerInfo.GetComponent<MoveComponent>();
        SkillUtils.SetSkillTarget(skillInfo, moveComponent, thisData.battleData, playerInfo);

        if (SkillUtils.UseSkill(skillInfo, playerInfo))
        {
            // attackingTime grows only when the skill actually fires. PreCastTime 0.2, CastTime
            // 0.3 and SpasticityTime 0.5 add 1.0.
            thisData.attackingTime += skillInfo.skillConfig.PreCastTime + skillInfo.skillConfig.CastTime + skillInfo.skillConfig.SpasticityTime;
        }
    }

    /// <summary>
    /// Requires thisData.target and thisData.player to be set.
    /// </summary>
    public static void SetNavePath(AIEntityWorkingData thisData, float SkillAttackRange) {
        var targetMoveComponent = thisData.target.GetComponent<MoveComponent>();
        var moveComponent = thisData.player.GetComponent<MoveComponent>();
        // If the player is already within SkillAttackRange, the current path is left as it is.
        if (moveComponent.IsNotInRange(targetMoveComponent, SkillAttackRange))
        {
            Vector3 rotateDirection = (moveComponent.pos - targetMoveComponent.pos);
            // The goal is the point on the target's radius facing the player. A target at the
            // origin with r 1 and a player at (5,0,0) gives (1,0,0).
            Vector3 targetPos = targetMoveComponent.pos + rotateDirection.normalized * targetMoveComponent.r;
            NavMesh.CalculatePath(moveComponent.pos, targetPos, NavMesh.AllAreas, moveComponent.path);
            // An empty corner list leaves isMove and the path index unchanged.
            if (moveComponent.path.corners.Length != 0)
            {
                moveComponent.nextPathIndex = 0;
                moveComponent.commit();
                thisData.player.GetComponent<RoleStatusComponent>().isMove = 1;
                thisData.player.GetComponent<RoleStatusComponent>().commit();
            }
        }
    }
}
