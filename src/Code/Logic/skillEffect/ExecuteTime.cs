/// <summary>
/// Five execution moments, from ATTACK_BEFORE as 0 to DISAPPEARS as 4.
/// </summary>
public enum ExecuteTime
{
    ATTACK_BEFORE,
    HIT,
    ADD,
    TIME,
    DISAPPEARS
}
