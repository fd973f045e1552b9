/*
 * Runs only the head action. A completed head is removed and frameUpdate recurses with the same
 * delta, so the next action starts in that frame. addAction only appends, and current becomes null
 * on the first frameUpdate with an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SequenceQueue : UpdateAble
{
    protected List<BaseAction> actionList= new List<BaseAction>();

    public BaseAction current;

    public virtual void frameUpdate(float delta)
    {
        if (actionList.Count > 0)
        {
            current = actionList[0];
            if (!current.isComplete)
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
    public virtual void addAction(BaseAction action)
    {
        actionList.Add(action);
    }

    public void clean()
    {
        actionList.Clear();
    }
}
