/// <summary>
/// Calls execute once on the first frame, counts duration down by delta, and calls complete once it
/// reaches zero; for example, duration 1 with 0.5 s frames completes on the second frame.
/// </summary>
public class DurationAction : BaseAction
{
    public float duration;

    public DurationAction()
    {
        base.clear();
    }

    public override void frameUpdate(float delta)
    {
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
