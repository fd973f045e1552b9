/// <summary>
/// Effect categories for buffs: None is 0, then Attack is 1.
/// </summary>
public enum BuffEffectType
{
    None,
    Attack
}
