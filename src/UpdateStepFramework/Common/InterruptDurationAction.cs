/// <summary>
/// Works like the duration countdown with a single execute. Once interrupted, frameUpdate returns
/// at once, so execute, the countdown and complete stop; for example, interrupting a 2 s action
/// after 1 s means complete never runs.
/// </summary>
public class InterruptDurationAction : InterruptAction
{
    public float duration;

    public InterruptDurationAction()
    {
        base.clear();
    }

    public override void frameUpdate(float delta)
    {
        if (isInterrupt)
        {
            return;
        }

        if (!isStart)
        {
            isStart = true;

            execute();
        }

        duration -= delta;

        if (!isComplete && duration <= 0)
        {
            isComplete = true;

            complete();
        }
    }

    public virtual void execute() { }

    protected virtual void complete() { }
}
