/// <summary>
/// Battle phases in order; CON_GameOver tests for Settlement to detect the end of the game.
/// </summary>
public enum GameState
{
    Prepare,
    Fight,
    Settlement
}
