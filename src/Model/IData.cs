/*
 * Property-change notification base. Subclasses record changes with changeProperty, which only
 * queues them; nothing reaches listeners until commit. Commit fires each queued property's
 * handlers once, in the order the properties were first queued, with the most recent arguments.
 * Handlers are held per property name as RegistData entries, added by regist and removed by
 * unregist.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IData
{
    /// <summary>
    /// Property names in the order changeProperty recorded them; a name can appear more than once.
    /// </summary>
    List<string> _changeProperty = new List<string>();
    /// <summary>
    /// The latest arguments for each property, set to null once delivered so that later queue
    /// entries for the same name are skipped.
    /// </summary>
    Dictionary<string, object[]> _changePropertyParam = new Dictionary<string, object[]>();

    /// <summary>
    /// A second call for the same property before commit overwrites the stored args, so only the
    /// last ones are delivered. A call with no extra args stores an empty array, not null, so it
    /// still fires.
    /// </summary>
    protected void changeProperty(string property, params object[] args)
    {
        _changeProperty.Add(property);
        _changePropertyParam[property] = args;
    }

    public void commit()
    {
        // Reversing and then walking from the last index down to 0 visits entries in their
        // original order, and RemoveAt on the current index never shifts an entry still to be
        // visited. Example: with the queue [A, B, A] and A's args last set to x, this fires A(x)
        // and then B, and the second A finds null args and is skipped.
        _changeProperty.Reverse();
        for (int i = _changeProperty.Count - 1; i >= 0; i--)
        {
            string changeProperty = _changeProperty[i];
            if (_changePropertyParam.ContainsKey(changeProperty))
            {
                object[] param = _changePropertyParam[changeProperty];
                if (param != null)
                {
                    // The entry is dequeued and its args cleared even when no handler is
                    // registered, so the change is dropped rather than kept for a later
                    // registration.
                    _changeProperty.RemoveAt(i);
                    _changePropertyParam[changeProperty] = null;
                    if (_propertyChangeHandler.ContainsKey(changeProperty))
                    {
                        excuteHandler(changeProperty, param);
                    }
                }
            }
        }
    }

    Dictionary<string, List<RegistData>> _propertyChangeHandler = new Dictionary<string, List<RegistData>>();
    List<RegistData> _toExcuteHandlers = new List<RegistData>();
    protected void excuteHandler(string key, object[] param)
    {
        // Handlers are copied first, so a handler that calls regist or unregist changes the real
        // list and not the one being iterated.
        _toExcuteHandlers.Clear();

        // This is only reached after commit has confirmed the key exists, so the indexer does not
        // throw here.
        List<RegistData> handlerVec = _propertyChangeHandler[key];
        if (null != handlerVec)
        {
            for (int i = 0; i < handlerVec.Count; i++)
            {
                _toExcuteHandlers.Add(handlerVec[i]);
            }
        }
        for (int i = 0; i < _toExcuteHandlers.Count; i++)
        {
            _toExcuteHandlers[i].handler.Invoke(param);
        }
        _toExcuteHandlers.Clear();
    }

    /// <summary>
    /// Each call adds a new entry, so registering the same handler twice makes it run twice per
    /// commit.
    /// </summary>
    public void regist(string property, Action<object[]> handler)
    {
        List<RegistData> handlerVec;
        if (!_propertyChangeHandler.ContainsKey(property))
        {
            handlerVec = new List<RegistData>();
            _propertyChangeHandler.Add(property, handlerVec);
        }
        else
        {
            handlerVec = _propertyChangeHandler[property];
        }
        RegistData registData = new RegistData(property, handler);
        handlerVec.Add(registData);
    }

    public void unregist(string property, Action<object[]> handler)
    {
        if (_propertyChangeHandler.ContainsKey(property))
        {
            List<RegistData> handlerVec = _propertyChangeHandler[property];
            if (null != handlerVec)
            {
                // Walking backwards lets Remove drop entries without skipping the next one. Every
                // entry whose delegate equals the handler is removed, not just the first.
                for (int i = handlerVec.Count - 1; i >= 0; i--)
                {
                    RegistData d = handlerVec[i];
                    if (d.property == property && d.handler == handler)
                    {
                        handlerVec.Remove(d);
                    }
                }
            }
        }
    }

    private bool hasSelectorRegist(List<RegistData> handlerVec, Action<object[]> handler)
    {
        for (int i = 0; i < handlerVec.Count; i++)
        {
            if (handlerVec[i].handler == handler)
            {
                return true;
            }
        }
        return false;
    }

}

internal class RegistData
{
    public string property;

    public Action<object[]> handler;

    public RegistData(string property, Action<object[]> handler)
    {
        this.property = property;
        this.handler = handler;
    }
}
