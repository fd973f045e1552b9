/// <summary>
/// 叶子节点: 第一次执行时 onEnter, 每帧 onExecute, 结束(或被切走)时 onExit
/// </summary>
public class BTActionLeaf : BTAction
{
    private const int ACTION_READY = 0;
    private const int ACTION_RUNNING = 1;
    private const int ACTION_FINISHED = 2;

    //被更高优先级的分支切走时传给 onExit 的状态, 既不是 Running 也不是 Success
    private const int TRANSITION = 2;

    /// <summary>
    /// Per-BTWorkData state: needExit records that onEnter ran, so onExit is paired with it at most
    /// once.
    /// </summary>
    private class LeafContext
    {
        public int status = ACTION_READY;
        public bool needExit;
    }

    public BTActionLeaf(string name) : base(name)
    {
    }

    protected sealed override int onUpdate(BTWorkData wData)
    {
        int runningStatus = BTNodeExecutionStatus.Success;
        LeafContext context = GetContext<LeafContext>(wData);
        // The ready, running and finished checks fall through in order, so when onExecute returns
        // a finished status on its first call, onEnter, onExecute and onExit all run in the same
        // Update.
        if (context.status == ACTION_READY)
        {
            onEnter(wData);
            context.needExit = true;
            context.status = ACTION_RUNNING;
        }
        if (context.status == ACTION_RUNNING)
        {
            runningStatus = onExecute(wData);
            if (IsFinished(runningStatus))
            {
                context.status = ACTION_FINISHED;
            }
        }
        if (context.status == ACTION_FINISHED)
        {
            if (context.needExit)
            {
                onExit(wData, runningStatus);
            }
            // Back to ready, so the next Update begins with a fresh onEnter.
            context.status = ACTION_READY;
            context.needExit = false;
        }
        return runningStatus;
    }

    protected sealed override void onTransition(BTWorkData wData)
    {
        LeafContext context = GetContext<LeafContext>(wData);
        // onExit runs only if onEnter ran and no exit has happened yet; an idle leaf is just
        // reset.
        if (context.needExit)
        {
            onExit(wData, TRANSITION);
        }
        context.status = ACTION_READY;
        context.needExit = false;
    }

    protected virtual void onEnter(BTWorkData wData)
    {
    }

    protected virtual int onExecute(BTWorkData wData)
    {
        return BTNodeExecutionStatus.Success;
    }

    protected virtual void onExit(BTWorkData wData, int runningStatus)
    {
    }
}
