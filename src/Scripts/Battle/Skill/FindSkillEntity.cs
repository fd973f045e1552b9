/*
 * Picks the targets of one skill hit and writes them into skill.skillTarget, choosing the search
 * shape from the skill config's FindRangeType. FindEntitys is the entry point. The sector and
 * multistage kinds gather entities inside a cone through the caster's BattleEntityComponent, then
 * merge in anything within a small all-round circle. The ray kind casts three physics rays and, if
 * they find nothing, falls back to the first hostile entity near the caster. The sector shapes are
 * static fields that the finders overwrite and FindEntitys then passes to MoveComponent.ShowRange,
 * so each finder must run before ShowRange reads them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

public class FindEntity
{
    /// <summary>
    /// Yaw offsets in degrees around the up axis for the ray search, tried in this order: -5, then
    /// +5, then straight ahead; the first direction that yields a target ends the search.
    /// </summary>
    static int[] angles = { -5, 5, 0 };
    /// <summary>
    /// Reused sector shapes, reset by SetData on each search; because they are static, they hold
    /// only the most recent search made by any caster.
    /// </summary>
    static FrontSectorInfo frontSectorInfo = new FrontSectorInfo();
    static FrontSectorInfo selfFrontSectorInfo = new FrontSectorInfo();
    static FrontSectorInfo nowFrontSectorInfo = new FrontSectorInfo();
    static FrontSectorInfo lastFrontSectorInfo = new FrontSectorInfo();

    /// <summary>
    /// hitIndex matters only for the multistage kind, where it scales the reach. A FindRangeType
    /// not listed in the switch leaves skill.skillTarget untouched, so it still holds the previous
    /// targets.
    /// </summary>
    public static void FindEntitys(BattleData battleData, BaseEntity source, SkillInfo skill, int hitIndex)
    {
        MoveComponent moveComponent = source.GetComponent<MoveComponent>();
        List<BaseEntity> attackList = new List<BaseEntity>();

        FindRangeType findRangeType = skill.skillConfig.FindRangeType;
        switch (findRangeType)
        {
            case FindRangeType.FrontSector:

                // skillTarget lives on the SkillInfo and persists between hits, so it is cleared
                // first; otherwise an earlier hit's targets would be struck again.
                skill.skillTarget.Clear();
                skill.skillTarget.AddRange(FindFrontSectorEntity(battleData, source, skill));

                // Entities within 0.5 units of the caster in any direction are added as well, even
                // when they sit outside the cone's angle; addListToList skips those already
                // present.
                attackList = FindSelfRangeEntity(battleData, source, skill);
                addListToList(skill.skillTarget, attackList);

                // ShowRange receives the static shapes that the two finders above have just
                // filled.
                moveComponent.ShowRange(frontSectorInfo, selfFrontSectorInfo);
                moveComponent.commit();

                break;
            case FindRangeType.FowradRay:


                skill.skillTarget.Clear();
                skill.skillTarget.AddRange(FindRayEntity(battleData, source, skill));
                // When no ray found a target, take only the first hostile entity in the 0.5-unit
                // circle, in the order the search returned them.
                if (skill.skillTarget.Count == 0)
                {
                    attackList = FindSelfRangeEntity(battleData, source, skill);
                    for (int i = 0; i < attackList.Count; i++)
                    {
                        if (CampComponent.IsHostile(source, attackList[i]))
                        {
                            skill.skillTarget.Add(attackList[i]);
                            break;
                        }
                    }
                }


                break;
            case FindRangeType.MultistageFrontSector:
                skill.skillTarget.Clear();
                // hitIndex selects the reach: hit 0 reaches Range, hit 1 reaches 2 × Range, and so
                // on.
                skill.skillTarget.AddRange(FindMultistageFrontSector(battleData, source, skill, hitIndex));
                attackList = FindSelfRangeEntity(battleData, source, skill);
                addListToList(skill.skillTarget, attackList);

                moveComponent.ShowRange(nowFrontSectorInfo, lastFrontSectorInfo, selfFrontSectorInfo);
                moveComponent.commit();
                break;
        }
    }

    /// <summary>
    /// Walks backwards so that RemoveAt does not shift entries still waiting to be checked; every
    /// occurrence of source is removed.
    /// </summary>
    static void removeAll(List<BaseEntity> skillTarget, BaseEntity source)
    {
        for (int i = skillTarget.Count - 1; i >= 0; i--)
        {
            
            if (skillTarget[i] == source)
            {
                skillTarget.RemoveAt(i);
            }
        }
    }

   /// <summary>
   /// Appends each entry of add that is not already in soruce, compared by reference, keeping the
   /// existing order. Because soruce grows during the loop, a duplicate inside add is also appended
   /// only once.
   /// </summary>
   static void addListToList(List<BaseEntity> soruce, List<BaseEntity> add)
    {
        int lenght = add.Count;
        bool findResult;
        for (int i = 0; i < lenght; i++)
        {
            BaseEntity entity = add[i];
            findResult = false;
            for (int j = 0; j < soruce.Count; j++)
            {
                if (soruce[j] == entity)
                {
                    findResult = true;
                    break;
                }
            }

            if (!findResult)
            {
                soruce.Add(entity);
            }
        }
    }

    /// <summary>
    /// Sets targetPoint to the spot Range ahead, then casts a ray of length Range for each angle.
    /// Only the nearest collider on each ray is examined: a hostile Player role, or any Chest
    /// carrying a BoxItemMediator, is taken and moves targetPoint to the hit point. Anything else,
    /// including the caster's own role or a friendly one, blocks that ray. At most one entity is
    /// returned.
    /// </summary>
    static List<BaseEntity> FindRayEntity(BattleData battleData, BaseEntity source, SkillInfo skill)
    {
        MoveComponent moveComponent = source.GetComponent<MoveComponent>();
        skill.targetPoint = moveComponent.pos + moveComponent.forward * skill.skillConfig.Range;
        List<BaseEntity> attackList = new List<BaseEntity>();

        for (int i = 0; i < angles.Length; i++)
        {


            Vector3 fowards = Quaternion.AngleAxis(angles[i], Vector3.up) * moveComponent.forward;
            RaycastHit[] hits = Physics.RaycastAll(moveComponent.pos, fowards, skill.skillConfig.Range);
            // RaycastAll returns hits in no particular order, so they are sorted nearest first
            // before the walk.
            Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
            int lenth = hits.Length;
            bool findResult = false;
            for (int j = 0; j < lenth; j++)
            {
                RaycastHit hit = hits[j];

                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Player"))
                {
                    RoleItemMediator item = hit.collider.GetComponent<RoleItemMediator>();
                    if (item != null && item.roleEntity != source && CampComponent.IsHostile(source, item.roleEntity))
                    {
                        attackList.Add(item.roleEntity);
                        skill.targetPoint = hit.point;
                        findResult = true;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
                else if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Chest"))
                {
                    BoxItemMediator item = hit.collider.GetComponent<BoxItemMediator>();
                    if (item != null)
                    {
                        attackList.Add(item.boxEntity);
                        skill.targetPoint = hit.point;
                        findResult = true;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }

            }
            if (findResult)
            {
                break;
            }



        }


        return attackList;
    }


    static List<BaseEntity> FindFrontSectorEntity(BattleData battleData, BaseEntity source, SkillInfo skill)
    {
        BattleEntityComponent sourceBattleEntityComponent = source.GetComponent<BattleEntityComponent>();
        MoveComponent sourceMoveComponent = source.GetComponent<MoveComponent>();
        // The cone's angle grows by LvUpRange for each level above 1; for example Angle 60,
        // LvUpRange 10 and level 3 give 80.
        frontSectorInfo.SetData(sourceMoveComponent.pos, skill.skillConfig.Range, sourceMoveComponent.forward, skill.skillConfig.Angle+skill.skillConfig.LvUpRange*(skill.level-1));
        return sourceBattleEntityComponent.GetRangeEntity(frontSectorInfo.IsInRange, (int)WorldGridType.Target);
    }

    static List<BaseEntity> FindSelfRangeEntity(BattleData battleData, BaseEntity source, SkillInfo skill)
    {
        BattleEntityComponent sourceBattleEntityComponent = source.GetComponent<BattleEntityComponent>();
        MoveComponent sourceMoveComponent = source.GetComponent<MoveComponent>();
        // A 360-degree sector of radius 0.5 is a full circle around the caster.
        selfFrontSectorInfo.SetData(sourceMoveComponent.pos, 0.5f, sourceMoveComponent.forward, 360);
        return sourceBattleEntityComponent.GetRangeEntity(selfFrontSectorInfo.IsInRange, (int)WorldGridType.Target);
    }

    static List<BaseEntity> FindMultistageFrontSector(BattleData battleData, BaseEntity source, SkillInfo skill, int hitIndex)
    {

        BattleEntityComponent sourceBattleEntityComponent = source.GetComponent<BattleEntityComponent>();
        MoveComponent sourceMoveComponent = source.GetComponent<MoveComponent>();
        // nowFrontSectorInfo reaches Range × (hitIndex + 1) and lastFrontSectorInfo reaches the
        // previous stage's Range × hitIndex; for example Range 3 and hitIndex 2 give 9 and 6. Only
        // the current sector decides selection, and both are passed to ShowRange.
        float range = skill.skillConfig.Range * (hitIndex + 1);
        lastFrontSectorInfo.SetData(sourceMoveComponent.pos, skill.skillConfig.Range * hitIndex, sourceMoveComponent.forward, skill.skillConfig.Angle+skill.skillConfig.LvUpRange*(skill.level-1));
        nowFrontSectorInfo.SetData(sourceMoveComponent.pos, range, sourceMoveComponent.forward, skill.skillConfig.Angle+skill.skillConfig.LvUpRange*(skill.level-1));
        Func<MoveComponent, bool> isInRangeFunc = targetMoveComponent =>
          {
              return nowFrontSectorInfo.IsInRange(targetMoveComponent);
          };

        return sourceBattleEntityComponent.GetRangeEntity(isInRangeFunc, (int)WorldGridType.Target);
    }
}
