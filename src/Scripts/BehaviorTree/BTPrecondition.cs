/// <summary>
/// 行为树节点的前置条件
/// </summary>
public abstract class BTPrecondition
{
    public abstract bool IsTrue(BTWorkData wData);
}
