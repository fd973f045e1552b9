/// <summary>
/// Enum with two members, LINE valued 0 and Follow valued 1.
/// </summary>
public enum MoveType
{
    LINE,
    Follow
}
