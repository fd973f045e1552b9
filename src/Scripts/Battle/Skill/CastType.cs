/// <summary>
/// Only ACTIVE skills can be cast; UseSkill rejects PASSIVE ones before doing anything else.
/// </summary>
public enum CastType
{
    ACTIVE,
    PASSIVE
}
