/*
 * Updates every held InterruptAction each frame, walking backwards so removals mid-loop do not
 * shift entries still to visit. Finished or interrupted actions are dropped on the pass after they
 * end.
 */
using System.Collections.Generic;

public class InterruptParallelQueue:UpdateAble
{
    protected List<InterruptAction> actionList= new List<InterruptAction>();

    public virtual void frameUpdate(float delta)
    {
        for (var i = actionList.Count - 1; i >= 0; i--)
        {
            var action=actionList[i];
            if (!action.isComplete && !action.isInterrupt)
            {
                action.frameUpdate(delta);
            }
            else
            {
                actionList.Remove(action);
            }
        }
    }

    public void secondUpdate() { }

    public virtual void addAction(InterruptAction action)
    {
        actionList.Add(action);
    }

    /// <summary>
    /// Skips actions whose canInterrupt is false; interrupted actions leave the list on the next
    /// frameUpdate.
    /// </summary>
    public virtual void interrupt()
    {
        for (var i = actionList.Count - 1; i >= 0; i--)
        {
            var action = actionList[i];
            if (action.canInterrupt && !action.isComplete && !action.isInterrupt)
            {
                action.Interrupt();
            }
        }
    }

    public void clean()
    {
        actionList.Clear();
    }
}
