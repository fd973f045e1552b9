/*
 * Updates every unfinished BaseAction each frame, iterating backwards so removals are safe;
 * completed actions leave on the next pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallelQueue : UpdateAble
{
    protected List<BaseAction> actionList = new List<BaseAction>();
    
    public virtual void frameUpdate(float delta)
    {
        for (var i = actionList.Count - 1; i >= 0; i--)
        {
            var action=actionList[i];
            if (!action.isComplete)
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

    public virtual void addAction(BaseAction action)
    {
        actionList.Add(action);
    }

    public virtual void clean()
    {
        for (var i = actionList.Count - 1; i >= 0; i--)
        {
            // Marks each action complete before dropping it, so any queue still holding it treats
            // it as finished.
            actionList[i].isComplete = true;
        }
        actionList.Clear();
    }
}
