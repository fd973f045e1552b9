/// <summary>
/// Three forced-move modes, numbered from 0: Forward, SourceToTarget, LeftOrRight.
/// </summary>
public enum CompelMoveType
{
    Forward,
    SourceToTarget,
    LeftOrRight
}
