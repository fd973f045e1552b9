/// <summary>
/// Tags each DamageInfo; its seven members are numbered from zero in order.
/// </summary>
public enum DamageType
{
    DAMAGE,
    CRITICAL,
    CURE,
    Thorns,
    LifeSteal,
    Invincible,
    POISION
}
