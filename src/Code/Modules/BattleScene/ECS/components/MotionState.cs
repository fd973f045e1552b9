// The names are Animator trigger names (MotionState.X.ToString()).
public enum MotionState
{
    None,
    Stand,
    Move,
    PreCast,
    Attack1,
    Attack2,
    Attack3,
    Hited,
    Die,
    Victory,
    Battle_Win,
    Battle_Lose
}
