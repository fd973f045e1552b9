/// <summary>
/// Calls execute on every frame until complete, including the finishing frame, then calls complete
/// once; for example, duration 1 with 0.5 s frames runs execute twice before complete.
/// </summary>
public class DurationUpdateAction : BaseAction
{
    public float duration;

    public DurationUpdateAction()
    {
        isComplete = false;
    }

    public override void frameUpdate(float delta)
    {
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
