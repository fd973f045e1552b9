/// <summary>
/// Two occasions: Cast is 0 and Hit is 1 by declaration order.
/// </summary>
public enum FXOccasion
{
    Cast,
    Hit
}
