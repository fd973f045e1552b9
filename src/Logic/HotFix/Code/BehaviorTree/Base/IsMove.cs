// Stored in the int RoleStatusComponent.isMove.
public enum IsMove
{
    NoMove = 0,
    IsMove = 1
}
