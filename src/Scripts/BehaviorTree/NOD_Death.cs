/*
 * Death action: on entry it clears the path and move flag and starts two timers; each tick counts
 * both down, sinks the entity after disappearTimer expires, removes it once dieTime expires, and
 * always reports Running.
 */
using com.BehaviorTree;
using UnityEngine;

/// <summary>
/// 死亡
/// </summary>
public class NOD_Death : BTActionLeaf
{
    public NOD_Death(string name) : base(name){}
    protected override void onEnter(BTWorkData wData)
    {
        AIEntityWorkingData workData = wData.As<AIEntityWorkingData>();
        MoveComponent moveComponent = workData.player.GetComponent<MoveComponent>();
        moveComponent.path.ClearCorners();
        moveComponent.nextPathIndex = 0;
        moveComponent.commit();
        RoleStatusComponent roleStatusComponent = workData.player.GetComponent<RoleStatusComponent>();
        roleStatusComponent.isMove = 0;
        roleStatusComponent.commit();

        //死亡动画后直接移除
        workData.dieTime = 4f;
        // With these values the entity begins sinking at 0.5 units per second after 2 seconds and
        // is removed after 4, sinking about 1 unit in between.
        workData.disappearTimer = 2f;
    }

    protected override int onExecute(BTWorkData wData)
    {
        AIEntityWorkingData workData = wData.As<AIEntityWorkingData>();
        //死亡动画时间
        workData.dieTime -= Time.deltaTime;
        workData.disappearTimer -= Time.deltaTime;
        //动画播放完后立刻移除
        if (workData.dieTime < 0)
        {
            workData.battleData.entityComponent.RemovePlayer(workData.player);
            workData.battleData.entityComponent.commit();

        }
        if (workData.disappearTimer < 0)
        {
            MoveComponent moveComponent = workData.player.GetComponent<MoveComponent>();
            Vector3 tempPos = moveComponent.pos  + Vector3.down * 0.5f *Time.deltaTime;
            moveComponent.pos = tempPos;
            moveComponent.commit();
        }
        return BTNodeExecutionStatus.Running;
    }

    protected override void onExit(BTWorkData wData,int runningStatus){}
    
}
