// Node return values, the same as BTNodeExecutionStatus (NOD_Empty returns 0 while running, 1 when done).
public enum Result
{
    Running = 0,
    Succeeded = 1
}
