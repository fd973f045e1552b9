// BuffComponent passes the literal 3 where FindSkillEntity passes (int)WorldGridType.Target.
public enum WorldGridType
{
    /// <summary>
    /// Keep this at 3 so it matches the literal 3 used elsewhere.
    /// </summary>
    Target = 3
}
