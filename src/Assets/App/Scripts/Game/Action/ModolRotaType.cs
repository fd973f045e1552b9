/// <summary>
/// Enum with three members, x, y and z, valued 0, 1 and 2.
/// </summary>
public enum ModolRotaType
{
    x,
    y,
    z
}
