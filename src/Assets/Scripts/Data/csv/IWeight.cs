/// <summary>
/// Marks a type as carrying a readable and writable integer Weight.
/// </summary>
public interface IWeight
{
    int Weight { get; set; }
}
