/*
 * Base for state-machine states: subclasses fill transitions for FSMComponent.Update to scan.
 * OnInit runs from AddState, OnExit and OnEnter bracket each switch, and OnExecute runs every
 * Update.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class State
{
    public FSMComponent fsm;
    protected List<BaseTransition> transitions = new List<BaseTransition>();

    public State(FSMComponent fsmComponent)
    {
        fsm = fsmComponent;

    }
    public List<BaseTransition> GetTransitions()
    {
        return transitions;
    }
    public abstract void OnInit();
    public abstract void OnEnter();
    public abstract void OnExecute();
    public abstract void OnExit();
}
