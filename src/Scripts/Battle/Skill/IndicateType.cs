/// <summary>
/// Selects the branch SetSkillTarget takes; Enemy, Point and Auto_Near_Point all share the
/// nearest-target search.
/// </summary>
public enum IndicateType
{
    Self,
    Enemy,
    RandomEnemy,
    Point,
    Direction,
    Auto_Near_Point
}
