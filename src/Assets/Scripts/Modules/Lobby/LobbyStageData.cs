/// <summary>
/// Carries whether the previous battle was lost, which decides if the lobby offers a support box.
/// </summary>
public class LobbyStageData: IData {

    public bool isBattleFailed;

}
