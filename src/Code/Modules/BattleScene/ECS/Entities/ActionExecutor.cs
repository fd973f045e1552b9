/// <summary>
/// Declares no members, so it carries no state or behavior.
/// </summary>
public class ActionExecutor
{
}
