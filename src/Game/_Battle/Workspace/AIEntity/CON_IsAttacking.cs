/// <summary>
/// True while the AI working data marks the player as attacking.
/// </summary>
public class CON_IsAttacking: BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        return wData.As<AIEntityWorkingData>().isAttacking;
    }
}
