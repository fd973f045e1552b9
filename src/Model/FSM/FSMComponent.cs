/*
 * Runs a state machine for one battle entity and holds the battle data, entity, AI config and
 * target that states and transitions read through it. States are registered by type with AddState,
 * which also initialises them; currentState must be assigned before the first Update. Each Update
 * picks at most one triggered transition from the current state, switches with OnExit and OnEnter,
 * runs the current state's OnExecute, and then counts down the skill and attack timers.
 */
using System.Collections.Generic;
using UnityEngine;

public class FSMComponent : IComp
{
    [System.NonSerialized]
    private BattleData battleData;
    [System.NonSerialized]
    private BattleEntity roleEntity;
    private AIConfig aIConfig;
    private Dictionary<StateType, State> states = new Dictionary<StateType, State>();
    [System.NonSerialized]
    public BaseEntity target;
    public float chaseTime;

    public float skillTime;

    public float attackTime;

    public State currentState;

    public FSMComponent(BattleData battleData, BattleEntity roleEntity, AIConfig aIConfig)
    {
        this.battleData = battleData;
        this.roleEntity = roleEntity;
        this.aIConfig = aIConfig;
    }

    public BattleData GetBattleData()
    {
        return battleData;
    }

    public BattleEntity GetRoleEntity()
    {
        return roleEntity;
    }

    /// <summary>
    /// Throws KeyNotFoundException if no state of that type was added.
    /// </summary>
    public State GetState(StateType type)
    {
        return states[type];
    }

    public AIConfig GetAIConfig()
    {
        return aIConfig;
    }

    /// <summary>
    /// Dictionary.Add throws on a second state of the same type. OnInit runs right after storing,
    /// so GetState can find this state and earlier ones during it, but not states added later.
    /// </summary>
    public void AddState(StateType stateType, State state)
    {
        states.Add(stateType, state);
        state.OnInit();
    }

    public void Update()
    {
        BaseTransition triggerTransition = null;

        // Transitions are tried in list order and the first triggered one wins; later ones are not
        // tested in that frame.
        foreach (BaseTransition transition in currentState.GetTransitions())
        {
            if (transition.IsTriggered())
            {
                triggerTransition = transition;
                break;
            }
        }

        // There is at most one switch per call; the new state's own transitions are not checked
        // until the next Update.
        if (triggerTransition != null)
        {
            currentState.OnExit();
            currentState = triggerTransition.GetNextState();
            currentState.OnEnter();
        }

        // This runs after any switch, so a newly entered state gets OnEnter and its first
        // OnExecute in the same frame.
        currentState.OnExecute();

        // The timers drop by the frame time on every Update with no lower bound, so they go
        // negative once elapsed; e.g. 0.5 with 0.02-second frames reaches 0 after 25 calls.
        skillTime -= Time.deltaTime;
        attackTime -= Time.deltaTime;
    }

}
