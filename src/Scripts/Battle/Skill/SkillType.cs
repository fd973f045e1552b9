/// <summary>
/// Three members, numbered zero to two in declaration order.
/// </summary>
public enum SkillType
{
    normal,
    cast,
    moment
}
