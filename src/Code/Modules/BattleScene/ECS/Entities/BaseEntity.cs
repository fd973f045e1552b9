/*
 * Base for game entities, holding a list of IComp components that are looked up by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BaseEntity:IData
{
    protected static int _unique;
    public string unique;
    public string nick;
    private List<IComp> _components = new List<IComp>();
    public void AddComponent<T>(T component)where T:IComp
    {
        // There is no duplicate check: adding two components of one type keeps both, and
        // GetComponent returns the earlier one.
        _components.Add(component);
    }
    public T GetComponent<T>()
    {
        // Linear scan that returns the first component assignable to T. When none matches it
        // returns default(T), which is null for reference types.
        for (int i = 0; i < _components.Count; i++)
        {
            if(_components[i] is T)
            {
                return (T)_components[i];
            }
        }
        return default(T);
    }

    public virtual void CleanAction()
    {
    }
}
