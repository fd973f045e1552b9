/*
 * A transition out of a state: subclasses fill the protected conditions list and nextState, and
 * FSMComponent.Update calls IsTriggered and then GetNextState when it returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseTransition
{
    public FSMComponent fsm;
    protected State nextState;
    protected List<BaseCondition> conditions = new List<BaseCondition>();

    public BaseTransition(FSMComponent fsmComponent)
    {
        fsm = fsmComponent;
    }

    public abstract void OnInit();

    /// <summary>
    /// Every condition must pass, and evaluation stops at the first false one. With an empty list
    /// the loop never runs and this returns true, so a transition without conditions fires on every
    /// Update that reaches it.
    /// </summary>
    public bool IsTriggered()
    {
        for (int i = 0; i < conditions.Count; i++)
        {
            if(!conditions[i].Test())
            {
                return false;
            }
        }
        return true;
    }

    public State GetNextState()
    {
        return nextState;
    }
}
