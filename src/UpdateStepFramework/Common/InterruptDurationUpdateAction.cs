/// <summary>
/// Calls execute each frame until complete, like the per-frame duration action. Once interrupted,
/// frameUpdate returns at once, so neither execute nor complete runs again, and the remaining
/// duration is frozen.
/// </summary>
public class InterruptDurationUpdateAction : InterruptAction
{
    public float duration;

    public InterruptDurationUpdateAction()
    {
        isComplete = false;
    }

    public override void frameUpdate(float delta)
    {
        if (isInterrupt)
        {
            return;
        }

        if (!isComplete)
        {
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
