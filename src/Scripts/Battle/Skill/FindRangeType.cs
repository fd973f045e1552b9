/// <summary>
/// Three members, numbered zero to two in declaration order.
/// </summary>
public enum FindRangeType
{
    FrontSector,
    MultistageFrontSector,
    FowradRay
}
