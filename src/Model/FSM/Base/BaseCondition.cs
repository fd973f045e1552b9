/*
 * Base for state-machine conditions; each subclass implements Test, with the owning FSMComponent
 * reachable through fsm.
 */
using UnityEngine;

public abstract class BaseCondition
{
    public FSMComponent fsm;

    public BaseCondition(FSMComponent fsmComponent)
    {
        fsm = fsmComponent;
    }

    public abstract bool Test();
}
