/// <summary>
/// Holds one constant, the relative path text "api/user".
/// </summary>
public static class MsgConst
{
    public const string USER = "api/user";
}
