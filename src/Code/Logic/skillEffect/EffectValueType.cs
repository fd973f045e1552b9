/// <summary>
/// Four value kinds, base or effect, each as a flat value or a percent.
/// </summary>
public enum EffectValueType
{
    BASE_VALUE,
    BASE_PERCENT,
    EFFECT_VALUE,
    EFFECT_PERCENT
}
