/// <summary>
/// Base for frame-driven actions: clear resets isStart and isComplete, and secondUpdate does
/// nothing.
/// </summary>
public abstract class BaseAction : UpdateAble
{
    public bool isStart;

    public bool isComplete;

    public abstract void frameUpdate(float delta);

    public virtual void clear()
    {
        isStart = false;
        isComplete = false;
    }

    public void secondUpdate() { }
}
