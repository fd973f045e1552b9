using System;
using System.Collections;
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A stage of the game (lobby, battle loading, battle): holds its systems. AddSystem wires a system and runs its
/// DoInit at once, and its DoStart at once too when the stage has started already.
/// </summary>
public class BaseStage
{
    protected internal GameApp app;

    public IData stageData { get; internal set; }

    private bool started;

    private readonly List<BaseSystem> systemList = new List<BaseSystem>();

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

    public void AddSystem(BaseSystem system, params IData[] datas)
    {
        system.app = app;
        system.stage = this;
        system.stageData = stageData;
        if (datas.Length > 0)
        {
            system.systemData = datas[0];
        }
        systemList.Add(system);
        system.DoInit();
        if (started && systemList.Contains(system) && !system.started)
        {
            system.StartAll();
        }
    }

    public void RemoveBean(BaseSystem system)
    {
        if (systemList.Remove(system))
        {
            system.StopAll();
        }
    }

    public T GetBean<T>() where T : BaseSystem
    {
        foreach (BaseSystem system in systemList)
        {
            T bean = system as T;
            if (bean != null)
            {
                return bean;
            }
        }
        return null;
    }

    protected IEnumerator LoadScene(string scene, Action<float> progress, Action complete)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(scene);
        while (!async.isDone)
        {
            progress(async.progress);
            yield return null;
        }
        complete();
    }

    // Starts the stage, then its systems in the order they were added (one added after this starts at once).
    internal void StartAll()
    {
        DoStart();
        started = true;
        foreach (BaseSystem system in systemList.ToArray())
        {
            if (systemList.Contains(system) && !system.started)
            {
                system.StartAll();
            }
        }
    }

    // Stops every system with its mediators (the last added first), then the stage.
    internal void StopAll()
    {
        started = false;
        BaseSystem[] systems = systemList.ToArray();
        systemList.Clear();
        for (int i = systems.Length - 1; i >= 0; i--)
        {
            systems[i].StopAll();
        }
        DoStop();
    }
}
