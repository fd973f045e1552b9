/// <summary>
/// 优先级选择节点: 每帧从头选第一个可执行的子节点; 换了子节点就先中断旧的
/// </summary>
public class BTPrioritizedSelector : BTAction
{
    /// <summary>
    /// currentSelectedIndex is the child the latest Evaluate chose, and lastSelectedIndex is the
    /// child actually running; Update compares the two.
    /// </summary>
    private class SelectorContext
    {
        public int currentSelectedIndex = -1;
        public int lastSelectedIndex = -1;
    }

    public BTPrioritizedSelector(string name) : base(name)
    {
    }

    protected override bool onEvaluate(BTWorkData wData)
    {
        SelectorContext context = GetContext<SelectorContext>(wData);
        // Cleared first so that a failed evaluation leaves no stale choice behind.
        context.currentSelectedIndex = -1;
        for (int i = 0; i < children.Count; i++)
        {
            if (children[i].Evaluate(wData))
            {
                context.currentSelectedIndex = i;
                return true;
            }
        }
        return false;
    }

    protected override int onUpdate(BTWorkData wData)
    {
        SelectorContext context = GetContext<SelectorContext>(wData);
        int runningStatus = BTNodeExecutionStatus.Success;
        // A change of child interrupts the old one before the new one runs. For example, if child
        // 2 was running and child 0's precondition now passes, child 2 gets Transition and then
        // child 0 gets Update.
        if (context.currentSelectedIndex != context.lastSelectedIndex)
        {
            if (IsIndexValid(context.lastSelectedIndex))
            {
                children[context.lastSelectedIndex].Transition(wData);
            }
            context.lastSelectedIndex = context.currentSelectedIndex;
        }
        if (IsIndexValid(context.lastSelectedIndex))
        {
            runningStatus = children[context.lastSelectedIndex].Update(wData);
            if (IsFinished(runningStatus))
            {
                // A finished child clears lastSelectedIndex. If the same child is chosen again
                // next time, the change is from -1, so no Transition is sent.
                context.lastSelectedIndex = -1;
            }
        }
        return runningStatus;
    }

    protected override void onTransition(BTWorkData wData)
    {
        SelectorContext context = GetContext<SelectorContext>(wData);
        // Interrupts the running child; currentSelectedIndex stays as it is until the next
        // Evaluate overwrites it.
        if (IsIndexValid(context.lastSelectedIndex))
        {
            children[context.lastSelectedIndex].Transition(wData);
        }
        context.lastSelectedIndex = -1;
    }
}
