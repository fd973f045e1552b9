public class ActionExecutor
{
}
