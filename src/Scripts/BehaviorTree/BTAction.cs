/*
 * Base class for behavior tree nodes. Evaluate checks the optional precondition and then the
 * node's own onEvaluate, while Update and Transition pass straight to overridable hooks. Run state
 * is not kept on the node: it lives in the BTWorkData's contexts dictionary under the node's
 * uniqueKey, so many BTWorkData objects can drive one tree. SetPrecondition and AddChild both
 * return the node, so a tree can be built with chained calls.
 */
using System.Collections.Generic;

/// <summary>
/// 行为树节点: 前置条件 + 子节点; Evaluate 判断能否执行, Update 执行一帧, Transition 中断并复位
/// </summary>
public abstract class BTAction
{
    /// <summary>
    /// Counter shared by every node; the pre-increment gives the first node created key 1.
    /// </summary>
    private static int uniqueKeySeed = 0;

    private readonly int uniqueKey;
    protected BTPrecondition precondition;
    protected List<BTAction> children = new List<BTAction>();

    public BTAction(string name)
    {
        uniqueKey = ++uniqueKeySeed;
    }

    public BTAction SetPrecondition(BTPrecondition precondition)
    {
        this.precondition = precondition;
        return this;
    }

    public BTAction AddChild(BTAction child)
    {
        children.Add(child);
        return this;
    }

    public bool Evaluate(BTWorkData wData)
    {
        // A null precondition counts as passed, and onEvaluate is not called when the precondition
        // fails.
        return (precondition == null || precondition.IsTrue(wData)) && onEvaluate(wData);
    }

    public int Update(BTWorkData wData)
    {
        return onUpdate(wData);
    }

    public void Transition(BTWorkData wData)
    {
        onTransition(wData);
    }

    protected virtual bool onEvaluate(BTWorkData wData)
    {
        return true;
    }

    protected virtual int onUpdate(BTWorkData wData)
    {
        return BTNodeExecutionStatus.Success;
    }

    protected virtual void onTransition(BTWorkData wData)
    {
    }

    protected bool IsIndexValid(int index)
    {
        return index >= 0 && index < children.Count;
    }

    protected static bool IsFinished(int status)
    {
        return status != BTNodeExecutionStatus.Running;
    }

    /// <summary>
    /// 取本节点在这份工作数据上的上下文, 没有则新建
    /// </summary>
    protected T GetContext<T>(BTWorkData wData) where T : class, new()
    {
        object context;
        // The context is created on first access, so a fresh BTWorkData starts every node from its
        // default state.
        if (!wData.contexts.TryGetValue(uniqueKey, out context))
        {
            context = new T();
            wData.contexts[uniqueKey] = context;
        }
        return (T)context;
    }
}
