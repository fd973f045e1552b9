/// <summary>
/// 无条件: 总是成立
/// </summary>
public class BTPreconditionNone : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        return true;
    }
}
