/// <summary>
/// Adds an interrupt flag to BaseAction: Interrupt sets it and clear resets it. The empty
/// frameUpdate never completes the action, and the queues check canInterrupt, not Interrupt itself.
/// </summary>
public class InterruptAction : BaseAction,IInterrupt
{
    public bool canInterrupt=true;

    private bool _isInterrupt;
    public bool isInterrupt => _isInterrupt;

    public override void frameUpdate(float delta) { }

    public virtual void Interrupt()
    {
        _isInterrupt = true;
    }

    public override void clear()
    {
        base.clear();
        _isInterrupt = false;
    }
}
