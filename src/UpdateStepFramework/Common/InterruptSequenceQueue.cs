/*
 * Runs only the head InterruptAction. When the head is complete or interrupted, it is removed and
 * frameUpdate recurses with the same delta, so the next action starts in that frame. When the list
 * is empty, current is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class InterruptSequenceQueue : UpdateAble
{
    protected List<InterruptAction> actionList= new List<InterruptAction>();

    public InterruptAction current;

    // 更新
    public virtual void frameUpdate(float delta)
    {
        if (actionList.Count > 0)
        {
            current = actionList[0];
            if (!current.isComplete && !current.isInterrupt)
            {
                current.frameUpdate(delta);
            }
            else
            {
                actionList.Remove(current);
                frameUpdate(delta);
            }
        }
        else
        {
            current = null;
        }
    }

    public void secondUpdate() { }

    // 添加子队列
    public virtual void addAction(InterruptAction action)
    {
        actionList.Add(action);
        // Starts a new action at once, using Time.deltaTime, when nothing is running; otherwise
        // the action waits its turn.
        if (current == null || current.isComplete || current.isInterrupt)
        {
            frameUpdate(Time.deltaTime);
        }
    }

    public void clean()
    {
        if (current != null && current.canInterrupt && !current.isComplete && !current.isInterrupt)
        {
            current.Interrupt();
        }
        actionList.Clear();
        current = null;
    }
}
