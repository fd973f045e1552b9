/// <summary>
/// 非: 子条件不成立
/// </summary>
public class BTPreconditionNOT : BTPrecondition
{
    private BTPrecondition child;

    /// <summary>
    /// Holds a single child: a second AddChild replaces the first instead of adding to it.
    /// </summary>
    public BTPreconditionNOT AddChild(BTPrecondition child)
    {
        this.child = child;
        return this;
    }

    public override bool IsTrue(BTWorkData wData)
    {
        return !child.IsTrue(wData);
    }
}
