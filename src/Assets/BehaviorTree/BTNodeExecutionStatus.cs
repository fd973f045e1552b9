// Node return values, compared with int (NOD_Empty returns 0 while running, 1 when done).
public static class BTNodeExecutionStatus
{
    public const int Running = 0;
    public const int Success = 1;
}
