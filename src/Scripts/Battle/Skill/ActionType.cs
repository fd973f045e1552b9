/// <summary>
/// Five members, numbered zero to four in declaration order.
/// </summary>
public enum ActionType
{
    HeroJumpAction,
    HeroCompelMoveAction,
    HeroCompelMoveActionNotInterrupt,
    HeroModolRotationAction,
    HeroModolRollAction
}
