/*
 * Behavior-tree preconditions and action leaves that move an AI entity through patrolling, fleeing
 * a warned skill area, walking to the boss, waiting out death, and chasing a target to cast a
 * skill. Each node casts the BTWorkData to one shared AIEntityWorkingData, so a timer such as
 * patrolTime, waitTime, chaseTime or attackingTime set by one node is read by others. Action
 * leaves run onEnter, then onExecute each frame, then onExit. onEnter plans a NavMesh path into
 * the MoveComponent and marks the role as moving. onExecute counts timers down and returns Running
 * or Succeeded. onExit clears the path and state, but only when the leaf succeeded. Chase leaves
 * rely on ChaseBase for GetTarget, SetNavePath, UseSkill and AIFightRate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Game
{
    /// <summary>
    /// 当前分支的条件
    /// </summary>
    public class CON_Skill_4_IsUsing : BTPrecondition
    {
        /// <summary>
        /// Returns true only while the player's current skill order is for the skill held in slot
        /// 4. With no current order it also zeroes attackingTime and clears isAttacking, so
        /// evaluating this precondition ends any recorded attack state.
        /// </summary>
        public override bool IsTrue(BTWorkData wData)
        {
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            SkillOrder order = tWData.player.GetCurrentOrder();
            if(order == null)
            {
                tWData.attackingTime = 0;
                tWData.isAttacking = false;
                return false;
            }
            SkillInfo cureSkill = tWData.player.GetComponent<SkillComponent>().getSkillByIndex((int)SkillIndex.skillIndex_4);
            // An order for any other slot's skill returns false, so an attack started by another
            // branch does not count as slot 4 in use.
            return order.skill == cureSkill;
        }
    }

    /// <summary>
    /// 小女孩回血技能可释放
    /// </summary>
    public class CON_Skill_Cure_CanUse : BTPrecondition
    {
        /// <summary>
        /// True only when the cure skill exists, current hp is strictly below maxHpValue and
        /// IsCanCast allows it. At full health it stays false even if the skill is ready.
        /// </summary>
        public override bool IsTrue(BTWorkData wData)
        {
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            SkillInfo cureSkill = tWData.player.GetComponent<SkillComponent>().GetSkillByConfigId(SkillId.cure);
            CurrentAttributeComponent currentComponent = tWData.player.GetComponent<CurrentAttributeComponent>();
            AttributeComponent attributeComponent = tWData.player.GetComponent<AttributeComponent>();
            // The && chain short-circuits, so a missing cure skill returns false before IsCanCast
            // is called.
            if (cureSkill != null && currentComponent.hp < attributeComponent.maxHpValue && tWData.player.IsCanCast(cureSkill))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 机器人无敌条件
    /// </summary>
    public class CON_Skill_Invincible_CanUse : BTPrecondition
    {
        /// <summary>
        /// True when the player owns the AINoDamage skill and IsCanCast permits casting it. A
        /// missing skill yields false without calling IsCanCast.
        /// </summary>
        public override bool IsTrue(BTWorkData wData)
        {
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            SkillInfo InvincibleSkill = tWData.player.GetComponent<SkillComponent>().GetSkillByConfigId(SkillId.AINoDamage);
            if (InvincibleSkill != null && tWData.player.IsCanCast(InvincibleSkill))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 当前分支的条件
    /// </summary>
    public class CON_Wait : BTPrecondition
    {
        public override bool IsTrue(BTWorkData wData)
        {
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            // A positive waitTime keeps the waiting branch active. The patrol and move-to-boss
            // leaves set waitTime in onExit when they succeed.
            return tWData.waitTime > 0;
        }
    }

    /// <summary>
    /// 执行巡逻
    /// </summary>
    public class NOD_Boss_Patrol : BTActionLeaf
    {
        /// <summary>
        /// Candidate headings in degrees, relative to the current facing, covering the full circle
        /// in 30 degree steps. The list is a field, so the order left by one entry carries into the
        /// next.
        /// </summary>
        List<int> PatrolAngle;
        /// <param name="name">行为树节点名字</param>
        public NOD_Boss_Patrol(string name) : base(name)
        {
            PatrolAngle = new List<int>() { 0, 30, -30, 60, -60, 90, -90, 120, -120, 150, -150, 180 };
        }

        /// <summary>
        /// 进入这个节点的时候执行
        /// </summary>
        /// <param name="wData"></param>
        protected override void onEnter(BTWorkData wData)
        {
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
            Vector3 randomPos = Vector3.zero;
            //移动位置
            //随机方向，降低移动边界
            Utils.randomList(PatrolAngle);

            // For each heading the loop rotates the facing about the vertical axis, steps out a
            // random distance, and accepts the first point inside the safe area whose NavMesh path
            // is complete. If no heading succeeds, path keeps the last computed result, which may
            // be partial. If no point passed the safe-area test, path keeps its earlier contents.
            for (int j = 0; j < PatrolAngle.Count; j++)
            {
                // Example: with facing (0,0,1) and angle 90, AngleAxis around Vector3.up gives
                // (1,0,0), so the candidate lies to the entity's right.
                Vector3 forward = Quaternion.AngleAxis(PatrolAngle[ j], Vector3.up) * moveComponent.forward;
                randomPos = moveComponent.pos + forward * Utils.CountRoundRandom(8, 15);
                // Points outside the safe area are skipped without computing a path.
                if (tWData.battleData.entityComponent.isInSafeArea(randomPos))
                {
                    // CalculatePath writes into moveComponent.path in place, so every try reuses
                    // the same path object.
                    NavMesh.CalculatePath(moveComponent.pos, randomPos, NavMesh.AllAreas, moveComponent.path);
                    if (moveComponent.path.status == NavMeshPathStatus.PathComplete)
                    {
                        break;
                    }
                }
            }
            // Movement starts only when the path has corners. nextPathIndex 0 restarts walking
            // from the first corner, and the role is marked as moving so onExecute can detect when
            // isMove returns to NoMove.
            if (moveComponent.path.corners.Length != 0)
            {
                moveComponent.nextPathIndex = 0;
                moveComponent.commit();
                RoleStatusComponent roleStatusComponent = tWData.player.GetComponent<RoleStatusComponent>();
                roleStatusComponent.isMove = (int)IsMove.IsMove;
                roleStatusComponent.commit();
            }
            // The patrol's time limit is drawn from CountRoundRandom(3, 4), whether or not a path
            // was found.
            tWData.patrolTime = Utils.CountRoundRandom(3, 4);
        }
        /// <summary>
        /// 进入节点执行逻辑
        /// </summary>
        /// <param name="wData"></param>
        /// <returns></returns>
        protected override int onExecute(BTWorkData wData)
        {

            // Ends when movement has stopped, meaning isMove is back to NoMove, or when patrolTime
            // runs out, whichever comes first.
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            //如果寻路完成,返回Result.Succeeded
            if (tWData.player.GetComponent<RoleStatusComponent>().isMove == (int)IsMove.NoMove)
                return (int)Result.Succeeded;

            // These timers live in the shared working data. Decrementing them here keeps them
            // counting down while the entity patrols.
            tWData.SearchCd -= UnityEngine.Time.deltaTime;
            //添加计时
            tWData.patrolTime -= UnityEngine.Time.deltaTime;
            //计时到了以后进入下一个节点  
            tWData.skillTime -= UnityEngine.Time.deltaTime;
            tWData.attackingTime -= UnityEngine.Time.deltaTime;
            // Because the test is <= 0, a timer that lands exactly on zero ends the patrol on this
            // frame.
            if (tWData.patrolTime <= 0)
            {
                return (int)Result.Succeeded;
            }
            else
            {
                return (int)Result.Running;
            }
        }
        /// <summary>
        /// 退出时执行
        /// </summary>
        /// <param name="wData"></param>
        /// <param name="runningStatus"></param>
        protected override void onExit(BTWorkData wData, int runningStatus)
        {
            // Cleanup happens only on success. For any other runningStatus the path and waitTime
            // are left untouched.
            if (runningStatus == (int)Result.Succeeded)
            {
                AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
                MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
                ////清除路径点
                moveComponent.path.ClearCorners();
                moveComponent.nextPathIndex = 0;
                // A pause follows the patrol only while the map has more enemies than
                // MustFightCount. Example: MustFightCount 3 with enemyCount 5 draws a waitTime
                // from 0 to PatrolWaitTime for CON_Wait to test, but enemyCount 3 sets no wait.
                if(tWData.player.aIConfig.MustFightCount < tWData.battleData.mapInfo.enemyCount)
                {
                    tWData.waitTime = Utils.CountRoundRandom(0, tWData.player.aIConfig.PatrolWaitTime);
                }
            }
        }
    }
    /// <summary>
    /// Action leaf that walks the entity to a random reachable point in a ring bounded by the safe
    /// area's radii. It finishes on arrival or after a few seconds.
    /// </summary>
    public class NOD_Escape_Range : BTActionLeaf
    {
        List<int> EscapeAngle;
        /// <param name="name">行为树节点名字</param>
        public NOD_Escape_Range(string name) : base(name)
        {
            EscapeAngle = new List<int>() { 0, 30, -30, 60, -60, 90, -90};
        }

        /// <summary>
        /// 进入这个节点的时候执行
        /// </summary>
        /// <param name="wData"></param>
        protected override void onEnter(BTWorkData wData)
        {
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
            // target holds what GetSkillRange returns for the entity's MoveComponent, and onExit
            // sets it back to null on success.
            tWData.target = tWData.battleData.warnComponent.GetSkillRange(moveComponent);
            Vector3 randomPos = Vector3.zero;

            // Makes up to 20 random tries, and the first complete NavMesh path wins. After 20
            // failures, the last computed path, possibly partial, is still used if it has corners.
            for (int i = 0; i < 20; i++)
            {
                // The ring is sampled around Vector3.zero, not around the entity, between
                // minRadius - 5 and radius of the safe area. For example, minRadius 20 and radius
                // 40 pass the bounds 15 and 40.
                randomPos = Utils.GetRandomPointInRange(Vector3.zero, tWData.battleData.entityComponent.safeAreaEntity.minRadius - 5 , tWData.battleData.entityComponent.safeAreaEntity.radius);
                NavMesh.CalculatePath(moveComponent.pos, randomPos, NavMesh.AllAreas, moveComponent.path);
                if (moveComponent.path.status == NavMeshPathStatus.PathComplete)
                {
                    break;
                }
            }

            if (moveComponent.path.corners.Length != 0)
            {
                moveComponent.nextPathIndex = 0;
                moveComponent.commit();
                RoleStatusComponent roleStatusComponent = tWData.player.GetComponent<RoleStatusComponent>();
                roleStatusComponent.isMove = (int)IsMove.IsMove;
                roleStatusComponent.commit();
            }
            // escapeTime caps the flight at CountRoundRandom(3, 5) seconds, even if the path is
            // longer.
            tWData.escapeTime = Utils.CountRoundRandom(3, 5);
        }
        /// <summary>
        /// 进入节点执行逻辑
        /// </summary>
        /// <param name="wData"></param>
        /// <returns></returns>
        protected override int onExecute(BTWorkData wData)
        {

            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            //如果寻路完成,返回Result.Succeeded
            if (tWData.player.GetComponent<RoleStatusComponent>().isMove == (int)IsMove.NoMove)
                return (int)Result.Succeeded;
            tWData.escapeTime -= UnityEngine.Time.deltaTime;
            // Unlike the patrol, the test is strictly less than zero, so an escapeTime of exactly
            // zero still returns Running for one more frame.
            if (tWData.escapeTime < 0)
            {
                return (int)Result.Succeeded;
            }
            else
            {
                return (int)Result.Running;
            }
        }
        /// <summary>
        /// 退出时执行
        /// </summary>
        /// <param name="wData"></param>
        /// <param name="runningStatus"></param>
        protected override void onExit(BTWorkData wData, int runningStatus)
        {
            // On success the path is dropped and the target borrowed for the warned range is
            // cleared.
            if (runningStatus == (int)Result.Succeeded)
            {
                AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
                MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
                ////清除路径点
                moveComponent.nextPathIndex = 0;
                moveComponent.path.ClearCorners();
                tWData.target = null;
            }
        }
    }

    /// <summary>
    /// 小女孩死亡等待
    /// </summary>
    public class NOD_Mate_Death : BTActionLeaf
    {
        /// <param name="name">行为树节点名字</param>
        public NOD_Mate_Death(string name) : base(name)
        {
        }

        /// <summary>
        /// 进入这个节点的时候执行
        /// </summary>
        /// <param name="wData"></param>
        protected override void onEnter(BTWorkData wData)
        {
            // Stops the entity in place: it clears and commits the MoveComponent path, then
            // commits isMove = NoMove before deriving the revive delay.
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            MoveComponent component = tWData.player.GetComponent<MoveComponent>();
            component.path.ClearCorners();
            component.nextPathIndex = 0;
            component.commit();
            RoleStatusComponent roleStatusComponent = tWData.player.GetComponent<RoleStatusComponent>();
            roleStatusComponent.isMove = (int)IsMove.NoMove;
            roleStatusComponent.commit();
            CurrentAttributeComponent currentAttribute = tWData.player.GetComponent<CurrentAttributeComponent>();
            // The revive delay grows by 5 seconds per recorded death and is capped at 15.
            // DeadCount 1 gives 5, 2 gives 10, and 3 or more gives 15.
            tWData.dieTime = Mathf.Min(currentAttribute.DeadCount * 5, 15);
        }

        /// <summary>
        /// 进入节点执行逻辑
        /// </summary>
        /// <param name="wData"></param>
        /// <returns></returns>
        protected override int onExecute(BTWorkData wData)
        {
            // Counts down dieTime and disappearTimer every frame.
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            tWData.dieTime -= UnityEngine.Time.deltaTime;
            tWData.disappearTimer -= UnityEngine.Time.deltaTime;
            // Once dieTime reaches zero, revive is called again on every frame this leaf keeps
            // running.
            if (tWData.dieTime <= 0)
            {
                tWData.player.revive(tWData.battleData);
            }
            // The only result is Running, so the tree leaves this leaf only when another branch's
            // precondition takes over.
            return (int)Result.Running;
        }
        /// <summary>
        /// 退出时执行
        /// </summary>
        /// <param name="wData"></param>
        /// <param name="runningStatus"></param>
        protected override void onExit(BTWorkData wData, int runningStatus)
        {
        }
    }
    /// <summary>
    /// Action leaf that paths the entity to a point just outside the boss's radius. It stops on
    /// contact with the boss, on entering a warned skill range, when movement ends, or after a
    /// short timeout.
    /// </summary>
    public class NOD_Move_To_Boss : BTActionLeaf
    {
        List<int> PatrolAngle;
        /// <param name="name">行为树节点名字</param>
        public NOD_Move_To_Boss(string name) : base(name)
        {
            PatrolAngle = new List<int>() { 0, 30, -30, 60, -60, 90, -90, 120, -120, 150, -150, 180 };
        }

        /// <summary>
        /// 进入这个节点的时候执行
        /// </summary>
        /// <param name="wData"></param>
        protected override void onEnter(BTWorkData wData)
        {
            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
            // Reads the boss's MoveComponent through battleData.bossInfo, so a boss entity must be
            // set when this leaf runs.
            MoveComponent bossComponent = tWData.battleData.bossInfo.GetComponent<MoveComponent>();
            //移动位置
            Vector3 randomPos = bossComponent.pos;

            // The destination comes from GetRandomPointInRange between bossComponent.r and r + 1
            // around the boss centre. Example: r = 3 passes the bounds 3 and 4.
            randomPos = Utils.GetRandomPointInRange(randomPos, bossComponent.r, bossComponent.r + 1); 

            NavMesh.CalculatePath(moveComponent.pos, randomPos, NavMesh.AllAreas, moveComponent.path);
            // Unlike the patrol, the path status is not checked. Any path with corners, complete
            // or partial, is committed.
            if (moveComponent.path.corners.Length != 0)
            {
                moveComponent.nextPathIndex = 0;
                moveComponent.commit();
                RoleStatusComponent roleStatusComponent = tWData.player.GetComponent<RoleStatusComponent>();
                roleStatusComponent.isMove = (int)IsMove.IsMove;
                roleStatusComponent.commit();
            }
            // patrolTime is reused as this leaf's timeout, drawn from CountRoundRandom(3, 4).
            tWData.patrolTime = Utils.CountRoundRandom(3, 4);
        }
        /// <summary>
        /// 进入节点执行逻辑
        /// </summary>
        /// <param name="wData"></param>
        /// <returns></returns>
        protected override int onExecute(BTWorkData wData)
        {

            AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
            //如果寻路完成,返回Result.Succeeded
            RoleStatusComponent roleStatusComponent = tWData.player.GetComponent<RoleStatusComponent>();
            // The checks run in order: movement already stopped, contact with the boss, standing
            // inside a warned skill range, then the timeout. The first one that holds returns
            // Succeeded.
            if (roleStatusComponent.isMove == (int)IsMove.NoMove)
                return (int)Result.Succeeded;
            MoveComponent bossComponent = tWData.battleData.bossInfo.GetComponent<MoveComponent>();
            MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
            // Contact means the distance is within the sum of both radii. isMove is changed here
            // without a commit call.
            if(bossComponent.IsInRange(moveComponent, bossComponent.r + moveComponent.r))
            {
                roleStatusComponent.isMove = (int)IsMove.NoMove;
                return (int)Result.Succeeded;
            }
            // Ends the approach as soon as warnComponent reports the entity inside a skill warning
            // area.
            if (IsInWarn(tWData))
            {
                return (int)Result.Succeeded;
            }
            tWData.SearchCd -= UnityEngine.Time.deltaTime;
            //添加计时
            tWData.patrolTime -= UnityEngine.Time.deltaTime;
            //计时到了以后进入下一个节点  
            tWData.skillTime -= UnityEngine.Time.deltaTime;
            tWData.skillTime = 0;
            tWData.attackingTime -= UnityEngine.Time.deltaTime;
            tWData.attackingTime = 0;
            if (tWData.patrolTime <= 0)
            {
                return (int)Result.Succeeded;
            }
            else
            {
                return (int)Result.Running;
            }
        }
        protected bool IsHaveBox(AIEntityWorkingData thisData)
        {
            BaseEntity closestEntity = thisData.battleData.entityComponent.GetClosestEntity(thisData.player, (t) => t is BoxEntity);
            if (closestEntity != null)
            {
                if (thisData.player.GetComponent<MoveComponent>().IsInRange(closestEntity.GetComponent<MoveComponent>(), thisData.MateFindBoxRange))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True when warnComponent reports the entity's position inside a skill warning area.
        /// </summary>
        protected bool IsInWarn(AIEntityWorkingData thisData)
        {
            return thisData.battleData.warnComponent.isInSkillRange(thisData.player.GetComponent<MoveComponent>());
        }
        /// <summary>
        /// 退出时执行
        /// </summary>
        /// <param name="wData"></param>
        /// <param name="runningStatus"></param>
        protected override void onExit(BTWorkData wData, int runningStatus)
        {
            // Mirrors the patrol's exit. On success it clears the path and, when enemyCount
            // exceeds MustFightCount, sets a random waitTime up to PatrolWaitTime for CON_Wait.
            if (runningStatus == (int)Result.Succeeded)
            {
                AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();
                MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
                ////清除路径点
                moveComponent.path.ClearCorners();
                moveComponent.nextPathIndex = 0;
                if (tWData.player.aIConfig.MustFightCount < tWData.battleData.mapInfo.enemyCount)
                {
                    tWData.waitTime = Utils.CountRoundRandom(0, tWData.player.aIConfig.PatrolWaitTime);
                }
            }
        }
    }

    /// <summary>
    /// 技能释放
    /// </summary>
    public class NOD_Skill_1_Mate_Chase : ChaseBase
    {
        public NOD_Skill_1_Mate_Chase(string name) : base(name)
        {
        }

        /// <summary>
        /// 进入这个节点的时候执行
        /// </summary>
        /// <param name="wData"></param>
        protected override void onEnter(BTWorkData wData)
        {
            // ChaseBase.GetTarget fills thisData.target. Only when a target is found does the leaf
            // start pathing toward a point within SkillAttackRange_1.
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            GetTarget(thisData);
            if (thisData.target != null)
            {
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_1);
            }
        }
        /// <summary>
        /// 进入节点执行逻辑
        /// </summary>
        /// <param name="wData"></param>
        /// <returns></returns>
        protected override int onExecute(BTWorkData wData)
        {
            // Works in two phases. While isAttacking is set, it keeps the entity in range and
            // waits for attackingTime to expire. Otherwise it approaches and, once in range, fires
            // skill 1 and its combo follow-ups, then enters the attacking phase.
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            RoleStatusComponent thisRoleStatusComponent = thisData.player.GetComponent<RoleStatusComponent>();
            // target is dereferenced directly, so this leaf relies on onEnter having found one. A
            // dead target ends the node at once.
            if (thisData.target.GetComponent<CurrentAttributeComponent>().IsDead)
            {
                return (int)Result.Succeeded;
            }
            MoveComponent thisMoveComponent = thisData.player.GetComponent<MoveComponent>();
            MoveComponent tarMoveComponent = thisData.target.GetComponent<MoveComponent>();
            //如果已经开始攻击
            if (thisData.isAttacking)
            {
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                // During the attack the entity re-paths if the target moves out of
                // SkillAttackRange_1 and halts when the target is in range, so it stays beside the
                // target while the combo plays.
                if (thisMoveComponent.IsNotInRange(tarMoveComponent, thisData.player.aIConfig.SkillAttackRange_1))
                {
                    SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_1);
                }
                else if (thisMoveComponent.IsInRange(tarMoveComponent, thisData.player.aIConfig.SkillAttackRange_1))
                {
                    thisMoveComponent.path.ClearCorners();
                    thisMoveComponent.nextPathIndex = 0;
                    thisMoveComponent.commit();
                    thisRoleStatusComponent.isMove = (int)IsMove.NoMove;
                    thisRoleStatusComponent.commit();
                }
                // Success comes only once the whole attack duration has elapsed. isAttacking is
                // cleared here and again in onExit.
                if (thisData.attackingTime <= 0)
                {
                    thisData.isAttacking = false;
                    return (int)Result.Succeeded;
                }
                else
                {
                    return (int)Result.Running;
                }
            }
            //当前不能移动说明需要切换节点
            if (!thisRoleStatusComponent.isCanMove())
            {
                return (int)Result.Succeeded;
            }
            //追击时间增加
            thisData.chaseTime += UnityEngine.Time.deltaTime;

            SkillInfo skill = thisData.player.GetComponent<SkillComponent>().getSkillByIndex((int)SkillIndex.skillIndex_1);
            //目标坐标与自己坐标距离小于攻击距离就停止行走，并设置为正在攻击状态，否则重新设置寻路点
            if (thisMoveComponent.IsInRange(tarMoveComponent, thisData.player.aIConfig.SkillAttackRange_1))
            {
                thisRoleStatusComponent.isMove = (int)IsMove.NoMove;
                thisRoleStatusComponent.commit();
                thisData.player.GetComponent<MoveComponent>().nextPathIndex = 0;
                thisData.player.GetComponent<MoveComponent>().path.ClearCorners();
                thisData.player.GetComponent<MoveComponent>().commit();
                // The combo has 1 step, or 3 whenever aIConfig.ComboRate has any entries. The
                // values of those entries are not read here.
                int comboNum = 1;
                if (thisData.player.aIConfig.ComboRate.Count > 0)
                {
                    comboNum = 3;
                }
                // attackingTime is zeroed before casting, so after the loop it holds whatever
                // value the UseSkill calls leave in it.
                thisData.attackingTime = 0;
                // Step 0 casts slot 1's skill. Each later step looks up the previous step's
                // skillConfig.NextStepId. Once a lookup returns null, every remaining step is
                // skipped.
                for (int i = 0; i < comboNum; i++)
                {
                    if (i > 0 && skill != null)
                    {
                        skill = thisData.player.GetComponent<SkillComponent>().GetSkillById(skill.skillConfig.NextStepId);
                    }
                    if (skill != null)
                    {
                        UseSkill(thisData, thisData.player, thisData.target, skill);
                    }
                }
                // The attack duration is divided by attack speed, then one frame per combo step is
                // subtracted. Example: 1.2 seconds at attackSpeedValue 1.5 gives 0.8, and with
                // 0.02-second frames a three-step combo leaves 0.8 - 0.06 = 0.74.
                float skillSpeed = thisData.player.GetComponent<AttributeComponent>().attackSpeedValue;
                thisData.attackingTime = thisData.attackingTime / skillSpeed;
                thisData.attackingTime -= UnityEngine.Time.deltaTime * comboNum;

                thisData.isAttacking = true;
            }
            else
            {
                // SetNavePath runs again on every out-of-range frame, so the route is refreshed
                // each frame during the approach.
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_1);
            }
            return (int)Result.Running;
        }
        /// <summary>
        /// 退出时执行
        /// </summary>
        /// <param name="wData"></param>
        /// <param name="runningStatus"></param>
        protected override void onExit(BTWorkData wData, int runningStatus)
        {
            // On success the leaf resets chaseTime, isAttacking and target and halts movement.
            // Only the role status is committed here; the MoveComponent changes are not.
            if (runningStatus == (int)Result.Succeeded)
            {
                AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();

                tWData.chaseTime = 0;
                tWData.isAttacking = false;
                tWData.target = null;
                MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
                moveComponent.path.ClearCorners();
                moveComponent.nextPathIndex = 0;
                tWData.player.GetComponent<RoleStatusComponent>().isMove = (int)IsMove.NoMove;
                tWData.player.GetComponent<RoleStatusComponent>().commit();
            }
        }
    }
    /// <summary>
    /// 技能释放
    /// </summary>
    public class NOD_Skill_2_Mate_Chase : ChaseBase
    {
        public NOD_Skill_2_Mate_Chase(string name) : base(name)
        {
        }

        /// <summary>
        /// 进入这个节点的时候执行
        /// </summary>
        /// <param name="wData"></param>
        protected override void onEnter(BTWorkData wData)
        {
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            // Same target lookup as the slot 1 chase, but pathing toward SkillAttackRange_2.
            GetTarget(thisData);
            if (thisData.target != null)
            {
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_2);
            }
        }
        /// <summary>
        /// 进入节点执行逻辑
        /// </summary>
        /// <param name="wData"></param>
        /// <returns></returns>
        protected override int onExecute(BTWorkData wData)
        {
            // Follows the same two phases as the slot 1 chase, but the attacking phase only waits
            // out attackingTime without repositioning. It makes one cast of skill 2, with no combo
            // and no attack-speed scaling.
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            RoleStatusComponent thisRoleStatusComponent = thisData.player.GetComponent<RoleStatusComponent>();
            if (thisData.target.GetComponent<CurrentAttributeComponent>().IsDead)
            {
                return (int)Result.Succeeded;
            }
            //如果已经开始攻击
            if (thisData.isAttacking)
            {
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                if (thisData.attackingTime <= 0)
                {
                    thisData.isAttacking = false;
                    return (int)Result.Succeeded;
                }
                else
                {
                    return (int)Result.Running;
                }
            }
            //当前不能移动说明需要切换节点
            if (!thisRoleStatusComponent.isCanMove())
            {
                return (int)Result.Succeeded;
            }
            MoveComponent thisMoveComponent = thisData.player.GetComponent<MoveComponent>();
            MoveComponent tarMoveComponent = thisData.target.GetComponent<MoveComponent>();
            SkillInfo skill = thisData.player.GetComponent<SkillComponent>().getSkillByIndex((int)SkillIndex.skillIndex_2);
            //目标坐标与自己坐标距离小于攻击距离就停止行走，并设置为正在攻击状态，否则重新设置寻路点
            if (thisMoveComponent.IsInRange(tarMoveComponent, thisData.player.aIConfig.SkillAttackRange_2))
            {
                thisRoleStatusComponent.isMove = (int)IsMove.NoMove;
                thisRoleStatusComponent.commit();
                thisData.player.GetComponent<MoveComponent>().nextPathIndex = 0;
                thisData.player.GetComponent<MoveComponent>().path.ClearCorners();
                thisData.player.GetComponent<MoveComponent>().commit();
                // attackingTime is not reset before this cast. It continues from its current value
                // as adjusted by UseSkill, then loses one frame.
                UseSkill(thisData, thisData.player, thisData.target, skill);
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                thisData.isAttacking = true;
            }
            else
            {
                // Unlike the slot 1 chase, chaseTime grows only while the target is out of range.
                thisData.chaseTime += UnityEngine.Time.deltaTime;
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_2);
            }
            return (int)Result.Running;
        }
        /// <summary>
        /// 退出时执行
        /// </summary>
        /// <param name="wData"></param>
        /// <param name="runningStatus"></param>
        protected override void onExit(BTWorkData wData, int runningStatus)
        {
            // Same success cleanup as the other chase leaves: timers, attack flag and target are
            // reset, and movement is stopped.
            if (runningStatus == (int)Result.Succeeded)
            {
                AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();

                tWData.chaseTime = 0;
                tWData.isAttacking = false;
                tWData.target = null;
                MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
                moveComponent.path.ClearCorners();
                moveComponent.nextPathIndex = 0;
                tWData.player.GetComponent<RoleStatusComponent>().isMove = (int)IsMove.NoMove;
                tWData.player.GetComponent<RoleStatusComponent>().commit();
            }
        }
    }
    /// <summary>
    /// 技能释放
    /// </summary>
    public class NOD_Skill_3_Mate_Chase : ChaseBase
    {
        public NOD_Skill_3_Mate_Chase(string name) : base(name)
        {
        }

        /// <summary>
        /// 进入这个节点的时候执行
        /// </summary>
        /// <param name="wData"></param>
        protected override void onEnter(BTWorkData wData)
        {
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            GetTarget(thisData);
            if (thisData.target != null)
            {
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_3);
            }
        }
        /// <summary>
        /// 进入节点执行逻辑
        /// </summary>
        /// <param name="wData"></param>
        /// <returns></returns>
        protected override int onExecute(BTWorkData wData)
        {
            // Follows the slot 2 chase pattern with skill 3 and SkillAttackRange_3, except that
            // there is no isCanMove check. This leaf keeps approaching and casting even when
            // isCanMove is false.
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            RoleStatusComponent thisRoleStatusComponent = thisData.player.GetComponent<RoleStatusComponent>();
            if (thisData.target.GetComponent<CurrentAttributeComponent>().IsDead)
            {
                return (int)Result.Succeeded;
            }
            //如果已经开始攻击
            if (thisData.isAttacking)
            {
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                if (thisData.attackingTime <= 0)
                {
                    thisData.isAttacking = false;
                    return (int)Result.Succeeded;
                }
                else
                {
                    return (int)Result.Running;
                }
            }
            MoveComponent thisMoveComponent = thisData.player.GetComponent<MoveComponent>();
            MoveComponent tarMoveComponent = thisData.target.GetComponent<MoveComponent>();
            // Slot 3 is fetched every frame of the approach, even though it is used only on the
            // frame the target comes into range.
            SkillInfo skill = thisData.player.GetComponent<SkillComponent>().getSkillByIndex((int)SkillIndex.skillIndex_3);
            //目标坐标与自己坐标距离小于攻击距离就停止行走，并设置为正在攻击状态，否则重新设置寻路点
            if (thisMoveComponent.IsInRange(tarMoveComponent, thisData.player.aIConfig.SkillAttackRange_3))
            {
                thisRoleStatusComponent.isMove = (int)IsMove.NoMove;
                thisRoleStatusComponent.commit();
                thisData.player.GetComponent<MoveComponent>().nextPathIndex = 0;
                thisData.player.GetComponent<MoveComponent>().path.ClearCorners();
                thisData.player.GetComponent<MoveComponent>().commit();
                UseSkill(thisData, thisData.player, thisData.target, skill);
                // One frame is subtracted from whatever attackingTime UseSkill leaves, and the
                // next frames count down in the attacking branch above.
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                thisData.isAttacking = true;
            }
            else
            {
                thisData.chaseTime += UnityEngine.Time.deltaTime;
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_3);
            }
            return (int)Result.Running;
        }
        /// <summary>
        /// 退出时执行
        /// </summary>
        /// <param name="wData"></param>
        /// <param name="runningStatus"></param>
        protected override void onExit(BTWorkData wData, int runningStatus)
        {
            if (runningStatus == (int)Result.Succeeded)
            {
                AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();

                tWData.chaseTime = 0;
                tWData.isAttacking = false;
                tWData.target = null;
                MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
                moveComponent.path.ClearCorners();
                moveComponent.nextPathIndex = 0;
                tWData.player.GetComponent<RoleStatusComponent>().isMove = (int)IsMove.NoMove;
                tWData.player.GetComponent<RoleStatusComponent>().commit();
            }
        }
    }

    /// <summary>
    /// 技能释放
    /// </summary>
    public class NOD_Skill_4_Mate_Chase : ChaseBase
    {
        public NOD_Skill_4_Mate_Chase(string name) : base(name)
        {
        }

        /// <summary>
        /// 进入这个节点的时候执行
        /// </summary>
        /// <param name="wData"></param>
        protected override void onEnter(BTWorkData wData)
        {
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            GetTarget(thisData);
            if (thisData.target != null)
            {
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_4);
            }
        }
        /// <summary>
        /// 进入节点执行逻辑
        /// </summary>
        /// <param name="wData"></param>
        /// <returns></returns>
        protected override int onExecute(BTWorkData wData)
        {
            // Identical to the slot 2 chase but with skill 4 and SkillAttackRange_4.
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            RoleStatusComponent thisRoleStatusComponent = thisData.player.GetComponent<RoleStatusComponent>();
            if (thisData.target.GetComponent<CurrentAttributeComponent>().IsDead)
            {
                return (int)Result.Succeeded;
            }
            //如果已经开始攻击
            if (thisData.isAttacking)
            {
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                if (thisData.attackingTime <= 0)
                {
                    thisData.isAttacking = false;
                    return (int)Result.Succeeded;
                }
                else
                {
                    return (int)Result.Running;
                }
            }

            //当前不能移动说明需要切换节点
            if (!thisRoleStatusComponent.isCanMove())
            {
                return (int)Result.Succeeded;
            }
            MoveComponent thisMoveComponent = thisData.player.GetComponent<MoveComponent>();
            MoveComponent tarMoveComponent = thisData.target.GetComponent<MoveComponent>();
            // Slot 4 is the same slot that CON_Skill_4_IsUsing compares against the current order,
            // which keeps this attack's branch selected while it runs.
            SkillInfo skill = thisData.player.GetComponent<SkillComponent>().getSkillByIndex((int)SkillIndex.skillIndex_4);
            //目标坐标与自己坐标距离小于攻击距离就停止行走，并设置为正在攻击状态，否则重新设置寻路点
            if (thisMoveComponent.IsInRange(tarMoveComponent, thisData.player.aIConfig.SkillAttackRange_4))
            {
                thisRoleStatusComponent.isMove = (int)IsMove.NoMove;
                thisRoleStatusComponent.commit();
                thisData.player.GetComponent<MoveComponent>().nextPathIndex = 0;
                thisData.player.GetComponent<MoveComponent>().path.ClearCorners();
                thisData.player.GetComponent<MoveComponent>().commit();
                UseSkill(thisData, thisData.player, thisData.target, skill);
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                thisData.isAttacking = true;
            }
            else
            {
                thisData.chaseTime += UnityEngine.Time.deltaTime;
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_4);
            }
            return (int)Result.Running;
        }
        /// <summary>
        /// 退出时执行
        /// </summary>
        /// <param name="wData"></param>
        /// <param name="runningStatus"></param>
        protected override void onExit(BTWorkData wData, int runningStatus)
        {
            // On success the same shared fields are reset as in the other chase leaves, so the
            // next chase starts with chaseTime zero and no target.
            if (runningStatus == (int)Result.Succeeded)
            {
                AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();

                tWData.chaseTime = 0;
                tWData.isAttacking = false;
                tWData.target = null;
                MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
                moveComponent.path.ClearCorners();
                moveComponent.nextPathIndex = 0;
                tWData.player.GetComponent<RoleStatusComponent>().isMove = (int)IsMove.NoMove;
                tWData.player.GetComponent<RoleStatusComponent>().commit();
            }
        }
    }

    /// <summary>
    /// 在气旋的范围内蓄力，抓到人就放，抓不到运功结束
    /// </summary>
    public class NOD_Skill_Cyclone_Mate_Chase : ChaseBase
    {
        public NOD_Skill_Cyclone_Mate_Chase(string name) : base(name)
        {
        }

        /// <summary>
        /// 进入这个节点的时候执行
        /// </summary>
        /// <param name="wData"></param>
        protected override void onEnter(BTWorkData wData)
        {
            // Targets and paths like the slot 3 chase, using SkillAttackRange_3.
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            GetTarget(thisData);
            if (thisData.target != null)
            {
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_3);
            }
        }
        /// <summary>
        /// 进入节点执行逻辑
        /// </summary>
        /// <param name="wData"></param>
        /// <returns></returns>
        protected override int onExecute(BTWorkData wData)
        {
            // Differs from the other chase leaves in several ways. While attacking, it only
            // follows a target that leaves range and never halts the path. A new cast first
            // requires AIFightRate to pass. isCanMove is checked only once the target is in range.
            // The path is not cleared before UseSkill.
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            RoleStatusComponent thisRoleStatusComponent = thisData.player.GetComponent<RoleStatusComponent>();
            if (thisData.target.GetComponent<CurrentAttributeComponent>().IsDead)
            {
                return (int)Result.Succeeded;
            }
            MoveComponent thisMoveComponent = thisData.player.GetComponent<MoveComponent>();
            MoveComponent tarMoveComponent = thisData.target.GetComponent<MoveComponent>();
            //如果已经开始攻击
            if (thisData.isAttacking)
            {
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                if (thisData.attackingTime <= 0)
                {
                    thisData.isAttacking = false;
                    return (int)Result.Succeeded;
                }
                // While the cast is running, the entity re-paths after a target that leaves
                // SkillAttackRange_3, so it keeps following the target during the cast.
                if (thisMoveComponent.IsNotInRange(tarMoveComponent, thisData.player.aIConfig.SkillAttackRange_3))
                {
                    SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_3);
                }
                return (int)Result.Running;
            }
            // When ChaseBase.AIFightRate returns false the node ends with Succeeded instead of
            // casting.
            if (!AIFightRate(thisData))
            {
                return (int)Result.Succeeded;
            }

            SkillInfo skill = thisData.player.GetComponent<SkillComponent>().getSkillByIndex((int)SkillIndex.skillIndex_3);
            //目标坐标与自己坐标距离小于攻击距离就停止行走，并设置为正在攻击状态，否则重新设置寻路点
            if (thisMoveComponent.IsInRange(tarMoveComponent, thisData.player.aIConfig.SkillAttackRange_3))
            {

                // Only when the target is already in range does a false isCanMove end the node.
                if (!thisRoleStatusComponent.isCanMove())
                {
                    return (int)Result.Succeeded;
                }
                UseSkill(thisData, thisData.player, thisData.target, skill);
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                thisData.isAttacking = true;
            }
            else
            {
                //追击时间增加
                thisData.chaseTime += UnityEngine.Time.deltaTime;
                // While out of range, chaseTime accumulates and the path toward SkillAttackRange_3
                // is refreshed every frame.
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_3);
            }
            return (int)Result.Running;
        }
        /// <summary>
        /// 退出时执行
        /// </summary>
        /// <param name="wData"></param>
        /// <param name="runningStatus"></param>
        protected override void onExit(BTWorkData wData, int runningStatus)
        {
            if (runningStatus == (int)Result.Succeeded)
            {
                AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();

                tWData.chaseTime = 0;
                tWData.isAttacking = false;
                tWData.target = null;
                MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
                moveComponent.path.ClearCorners();
                moveComponent.nextPathIndex = 0;
                tWData.player.GetComponent<RoleStatusComponent>().isMove = (int)IsMove.NoMove;
                tWData.player.GetComponent<RoleStatusComponent>().commit();
            }
        }
    }
    /// <summary>
    /// 在绊索的范围内蓄力，抓到人就放，抓不到运功结束
    /// </summary>
    public class NOD_Skill_Tread_Mate_Chase : ChaseBase
    {
        public NOD_Skill_Tread_Mate_Chase(string name) : base(name)
        {
        }

        /// <summary>
        /// 进入这个节点的时候执行
        /// </summary>
        /// <param name="wData"></param>
        protected override void onEnter(BTWorkData wData)
        {
            // Targets and paths like the slot 4 chase, using SkillAttackRange_4.
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            GetTarget(thisData);
            if (thisData.target != null)
            {
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_4);
            }
        }
        /// <summary>
        /// 进入节点执行逻辑
        /// </summary>
        /// <param name="wData"></param>
        /// <returns></returns>
        protected override int onExecute(BTWorkData wData)
        {
            // Follows the slot 4 chase, except that the attacking phase re-paths toward the target
            // whenever it leaves SkillAttackRange_4. It does not halt when the target is back in
            // range.
            AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
            RoleStatusComponent thisRoleStatusComponent = thisData.player.GetComponent<RoleStatusComponent>();
            if (thisData.target.GetComponent<CurrentAttributeComponent>().IsDead)
            {
                return (int)Result.Succeeded;
            }
            MoveComponent thisMoveComponent = thisData.player.GetComponent<MoveComponent>();
            MoveComponent tarMoveComponent = thisData.target.GetComponent<MoveComponent>();
            //如果已经开始攻击
            if (thisData.isAttacking)
            {
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                if (thisData.attackingTime <= 0)
                {
                    thisData.isAttacking = false;
                    return (int)Result.Succeeded;
                }
                if (thisMoveComponent.IsNotInRange(tarMoveComponent, thisData.player.aIConfig.SkillAttackRange_4))
                {
                    SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_4);
                }
                return (int)Result.Running;
            }

            //当前不能移动说明需要切换节点
            if (!thisRoleStatusComponent.isCanMove())
            {
                return (int)Result.Succeeded;
            }
            // Skill slot 4 is cast here, the same slot as NOD_Skill_4_Mate_Chase.
            SkillInfo skill = thisData.player.GetComponent<SkillComponent>().getSkillByIndex((int)SkillIndex.skillIndex_4);
            //目标坐标与自己坐标距离小于攻击距离就停止行走，并设置为正在攻击状态，否则重新设置寻路点
            if (thisMoveComponent.IsInRange(tarMoveComponent, thisData.player.aIConfig.SkillAttackRange_4))
            {
                thisRoleStatusComponent.isMove = (int)IsMove.NoMove;
                thisRoleStatusComponent.commit();
                thisData.player.GetComponent<MoveComponent>().nextPathIndex = 0;
                thisData.player.GetComponent<MoveComponent>().path.ClearCorners();
                thisData.player.GetComponent<MoveComponent>().commit();
                // Movement is stopped and committed before UseSkill, and one frame is then
                // subtracted from attackingTime.
                UseSkill(thisData, thisData.player, thisData.target, skill);
                thisData.attackingTime -= UnityEngine.Time.deltaTime;
                thisData.isAttacking = true;
            }
            else
            {
                //追击时间增加
                thisData.chaseTime += UnityEngine.Time.deltaTime;
                SetNavePath(thisData, thisData.player.aIConfig.SkillAttackRange_4);
            }
            return (int)Result.Running;
        }
        /// <summary>
        /// 退出时执行
        /// </summary>
        /// <param name="wData"></param>
        /// <param name="runningStatus"></param>
        protected override void onExit(BTWorkData wData, int runningStatus)
        {
            // Resets the shared chase state only on success, matching the other chase leaves.
            if (runningStatus == (int)Result.Succeeded)
            {
                AIEntityWorkingData tWData = wData.As<AIEntityWorkingData>();

                tWData.chaseTime = 0;
                tWData.isAttacking = false;
                tWData.target = null;
                MoveComponent moveComponent = tWData.player.GetComponent<MoveComponent>();
                moveComponent.path.ClearCorners();
                moveComponent.nextPathIndex = 0;
                tWData.player.GetComponent<RoleStatusComponent>().isMove = (int)IsMove.NoMove;
                tWData.player.GetComponent<RoleStatusComponent>().commit();
            }
        }
    }
}
