using RSG;
using UnityEngine;

/// <summary>
/// A view on a game object. Its system wires it in AddMediator and runs DoInit/DoStart/DoStop.
/// </summary>
public class BaseMediator : MonoBehaviour
{
    protected internal BaseSystem system;

    protected GameApp app
    {
        get { return system.app; }
    }

    protected BaseStage stage
    {
        get { return system.stage; }
    }

    protected IData stageData
    {
        get { return system.stageData; }
    }

    protected IData systemData
    {
        get { return system.systemData; }
    }

    public virtual IPromise DoInit()
    {
        return Promise.Resolved();
    }

    public virtual IPromise DoStart()
    {
        return Promise.Resolved();
    }

    public virtual IPromise DoStop()
    {
        return Promise.Resolved();
    }
}
