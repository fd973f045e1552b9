using System.Collections.Generic;
using RSG;
using UnityEngine;

/// <summary>
/// A feature of a stage: holds its mediators and its data. AddMediator wires a mediator and runs its DoInit at once,
/// and its DoStart at once too when the system has started already.
/// </summary>
public class BaseSystem
{
    protected internal GameApp app;

    protected internal BaseStage stage;

    protected internal IData stageData;

    public IData systemData { get; internal set; }

    internal bool started;

    private readonly List<BaseMediator> mediatorList = new List<BaseMediator>();

    private readonly HashSet<BaseMediator> startedMediators = new HashSet<BaseMediator>();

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

    public void AddSystemData(IData data)
    {
        systemData = data;
    }

    public void AddMediator(BaseMediator mediator)
    {
        mediator.system = this;
        if (!mediatorList.Contains(mediator))
        {
            mediatorList.Add(mediator);
        }
        startedMediators.Remove(mediator);
        mediator.DoInit();
        if (started && mediatorList.Contains(mediator) && startedMediators.Add(mediator))
        {
            mediator.DoStart();
        }
    }

    public void RemoveBean(BaseMediator mediator)
    {
        if (mediatorList.Remove(mediator))
        {
            startedMediators.Remove(mediator);
            mediator.DoStop();
        }
    }

    public T GetBean<T>() where T : BaseMediator
    {
        foreach (BaseMediator mediator in mediatorList)
        {
            T bean = mediator as T;
            if (bean != null)
            {
                return bean;
            }
        }
        return null;
    }

    protected static GameObject Instantiate(GameObject original)
    {
        return Object.Instantiate(original);
    }

    // Starts the system, then its mediators in the order they were added (one added after this starts at once).
    internal void StartAll()
    {
        DoStart();
        started = true;
        foreach (BaseMediator mediator in mediatorList.ToArray())
        {
            if (mediatorList.Contains(mediator) && startedMediators.Add(mediator))
            {
                mediator.DoStart();
            }
        }
    }

    // Stops every mediator (the last added first), then the system.
    internal void StopAll()
    {
        started = false;
        BaseMediator[] mediators = mediatorList.ToArray();
        mediatorList.Clear();
        startedMediators.Clear();
        for (int i = mediators.Length - 1; i >= 0; i--)
        {
            mediators[i].DoStop();
        }
        DoStop();
    }
}
