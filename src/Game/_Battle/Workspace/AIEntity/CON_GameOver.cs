/// <summary>
/// 游戏已结算
/// </summary>
public class CON_GameOver : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        // Only Settlement counts; Prepare and Fight both return false.
        return wData.As<AIEntityWorkingData>().battleData.state == GameState.Settlement;
    }
}
