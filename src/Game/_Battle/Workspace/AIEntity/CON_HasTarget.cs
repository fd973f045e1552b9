/// <summary>
/// True when the AI working data currently holds a target.
/// </summary>
public class CON_HasTarget : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        return wData.As<AIEntityWorkingData>().target != null;
    }
}
