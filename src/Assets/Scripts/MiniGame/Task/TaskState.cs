/// <summary>
/// Task claim state, stored as int in TaskInfo; Rewarded enables video claims.
/// </summary>
public enum TaskState
{
    Normal,
    Rewarded
}
