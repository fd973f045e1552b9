/// <summary>
/// Contract for an action that is run with a given delay time.
/// </summary>
public interface ExposureAction
{
    void DoAction(float delayTime);
}
