/*
 * Tracks the casts in play. Warning entities added through addCast notify listeners with ADD_CAST,
 * while the NoProperty variants add or remove casts silently. GetSkillRange and isInSkillRange
 * scan the list for a front-sector range covering a position. GetCasts filters warnings by source
 * and skill, and frameUpdate ticks only the warning entities.
 */
using System.Collections.Generic;

/// <summary>
/// 场上的警告范围: 警告实体(有表现), 以及带警告范围的子弹(只给 AI 躲避, 不通知表现层)
/// </summary>
public class WarnComponent : IData, IComp, UpdateAble
{
    public const string ADD_CAST = "add-cast";
    public const string REMOVE_CAST = "remove-cast";

    private List<CastEntity> casts = new List<CastEntity>();

    public void addCast(WarnEntity warn)
    {
        casts.Add(warn);
        changeProperty(ADD_CAST, warn);
    }

    public void addCastNoProperty(CastEntity cast)
    {
        casts.Add(cast);
    }

    public void removeCast(CastEntity cast)
    {
        // REMOVE_CAST is raised only when the cast was actually present, so a second removal of
        // the same cast is silent.
        if (casts.Remove(cast))
        {
            changeProperty(REMOVE_CAST, cast);
        }
    }

    public void removeCastNoProperty(CastEntity cast)
    {
        casts.Remove(cast);
    }

    /// <summary>
    /// 位置落在其警告范围内的第一个实体, 没有则为 null
    /// </summary>
    public BaseEntity GetSkillRange(MoveComponent moveComponent)
    {
        for (int i = 0; i < casts.Count; i++)
        {
            // Casts whose indicateInfo is not a FrontSectorInfo are skipped, and the first match
            // in insertion order wins.
            FrontSectorInfo range = casts[i].indicateInfo as FrontSectorInfo;
            if (range != null && range.IsInRange(moveComponent))
            {
                return casts[i];
            }
        }
        return null;
    }

    /// <summary>
    /// source 的技能 skill 放出的警告实体
    /// </summary>
    public List<WarnEntity> GetCasts(BaseEntity source, SkillInfo skill)
    {
        List<WarnEntity> result = new List<WarnEntity>();
        for (int i = 0; i < casts.Count; i++)
        {
            WarnEntity warn = casts[i] as WarnEntity;
            if (warn != null && warn.source == source && warn.skill == skill)
            {
                result.Add(warn);
            }
        }
        return result;
    }

    public bool isInSkillRange(MoveComponent moveComponent)
    {
        return GetSkillRange(moveComponent) != null;
    }

    public void frameUpdate(float delta)
    {
        //子弹由 BulletComponent 驱动, 这里只驱动警告实体
        CastEntity[] list = casts.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] is WarnEntity && casts.Contains(list[i]))
            {
                list[i].frameUpdate(delta);
            }
        }
    }

    public void secondUpdate()
    {
    }
}
