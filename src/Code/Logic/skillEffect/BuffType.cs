/// <summary>
/// Two buff categories by declaration order: Buff is 0, Defbuff is 1.
/// </summary>
public enum BuffType
{
    Buff,
    Defbuff
}
