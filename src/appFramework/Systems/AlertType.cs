/// <summary>
/// Two alert kinds, Normal and Single; nothing here says how each one displays.
/// </summary>
public enum AlertType
{
    Normal,
    Single
}
