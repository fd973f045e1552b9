/*
 * Logical OR of preconditions, checked in the order added and stopping at the first true. With no
 * children it is false, and AddChild returns itself for chaining.
 */
using System.Collections.Generic;

/// <summary>
/// 或: 任一子条件成立(按添加顺序判断, 遇到成立即停)
/// </summary>
public class BTPreconditionOR : BTPrecondition
{
    private List<BTPrecondition> children = new List<BTPrecondition>();

    public BTPreconditionOR AddChild(BTPrecondition child)
    {
        children.Add(child);
        return this;
    }

    public override bool IsTrue(BTWorkData wData)
    {
        for (int i = 0; i < children.Count; i++)
        {
            if (children[i].IsTrue(wData))
            {
                return true;
            }
        }
        return false;
    }
}
