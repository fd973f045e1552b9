/// <summary>
/// 顺序节点: 依次执行子节点, 一个结束再进入下一个, 全部结束才算结束
/// </summary>
public class BTActionSequence : BTAction
{
    /// <summary>
    /// Index of the child in progress for this BTWorkData; -1 means the sequence has not started or
    /// has finished.
    /// </summary>
    private class SequenceContext
    {
        public int currentSelectedIndex = -1;
    }

    public BTActionSequence(string name) : base(name)
    {
    }

    protected override bool onEvaluate(BTWorkData wData)
    {
        SequenceContext context = GetContext<SequenceContext>(wData);
        // Only the child in progress is evaluated, or the first child when none is in progress;
        // earlier children are not checked again. With no children, the check on index 0 fails and
        // evaluation returns false.
        int checkedIndex = IsIndexValid(context.currentSelectedIndex) ? context.currentSelectedIndex : 0;
        if (IsIndexValid(checkedIndex) && children[checkedIndex].Evaluate(wData))
        {
            context.currentSelectedIndex = checkedIndex;
            return true;
        }
        return false;
    }

    protected override int onUpdate(BTWorkData wData)
    {
        SequenceContext context = GetContext<SequenceContext>(wData);
        if (!IsIndexValid(context.currentSelectedIndex))
        {
            return BTNodeExecutionStatus.Success;
        }
        int runningStatus = children[context.currentSelectedIndex].Update(wData);
        if (IsFinished(runningStatus))
        {
            // Moving on reports Running even though the next child has not run yet; it runs on the
            // next Update. For example, with 3 children, finishing child 0 sets the index to 1 and
            // returns Running, and finishing child 2 sets -1 and returns child 2's own status.
            context.currentSelectedIndex++;
            if (IsIndexValid(context.currentSelectedIndex))
            {
                runningStatus = BTNodeExecutionStatus.Running;
            }
            else
            {
                context.currentSelectedIndex = -1;
            }
        }
        return runningStatus;
    }

    protected override void onTransition(BTWorkData wData)
    {
        SequenceContext context = GetContext<SequenceContext>(wData);
        if (IsIndexValid(context.currentSelectedIndex))
        {
            // Interrupts only the child in progress, then rewinds to the start.
            children[context.currentSelectedIndex].Transition(wData);
        }
        context.currentSelectedIndex = -1;
    }
}
