/*
 * Logical AND of preconditions, checked in the order added and stopping at the first false. With
 * no children it is true, and AddChild returns itself for chaining.
 */
using System.Collections.Generic;

/// <summary>
/// 与: 所有子条件都成立(按添加顺序判断, 遇到不成立即停)
/// </summary>
public class BTPreconditionAND : BTPrecondition
{
    private List<BTPrecondition> children = new List<BTPrecondition>();

    public BTPreconditionAND AddChild(BTPrecondition child)
    {
        children.Add(child);
        return this;
    }

    public override bool IsTrue(BTWorkData wData)
    {
        for (int i = 0; i < children.Count; i++)
        {
            if (!children[i].IsTrue(wData))
            {
                return false;
            }
        }
        return true;
    }
}
