/*
 * Idle action that does nothing on entry or exit; each tick it counts the shared waitTime down by
 * the frame time, succeeding once it drops below zero.
 */
using com.BehaviorTree;
using UnityEngine;

/// <summary>
///站立等待
/// </summary>
public class NOD_Empty : BTActionLeaf
{
    public NOD_Empty(string name) : base(name){}
    protected override void onEnter(BTWorkData wData)
    {
    }

    protected override int onExecute(BTWorkData wData)
    {

        AIEntityWorkingData workData = wData.As<AIEntityWorkingData>();
        workData.waitTime -= Time.deltaTime;
        if (workData.waitTime < 0)
        {
            return BTNodeExecutionStatus.Success;
        }
        return BTNodeExecutionStatus.Running;
    }

    protected override void onExit(BTWorkData wData,int runningStatus){}
}
