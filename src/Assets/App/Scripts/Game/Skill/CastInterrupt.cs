/// <summary>
/// 打断类行为
/// </summary>
public class CastInterrupt
{
    /// <summary>
    /// Interrupt kind value for spasticity, compared as a plain int.
    /// </summary>
    public const int Spasticity = 1;
}
