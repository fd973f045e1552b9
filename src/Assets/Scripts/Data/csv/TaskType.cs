/// <summary>
/// Splits tasks into daily rows and Active chests; TaskMediator places each by this.
/// </summary>
public enum TaskType
{
    Daily,
    Active
}
