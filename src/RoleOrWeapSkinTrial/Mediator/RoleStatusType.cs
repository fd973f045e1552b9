// Tiral is the RoleConfig.UnlockCondition code of a hero won in a trial (5).
public enum RoleStatusType
{
    Tiral = 5
}
