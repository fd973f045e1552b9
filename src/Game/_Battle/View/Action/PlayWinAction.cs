/*
 * Plays a role's victory pose at the end of a fight and then moves the battle into settlement. The
 * action cannot be interrupted.
 */
using UnityEngine;

public class PlayWinAction : InterruptDurationAction
{
    private BattleData battleData;
    private BattleEntity target;
    private float time;
    private RoleStatusComponent statusComponent;
    private MotionComponent motionComponent;

    public PlayWinAction(BattleData battleData, BaseEntity entity, float duration) {
        canInterrupt = false;
        target = entity as BattleEntity;
        this.battleData = battleData;
        this.duration = duration;
        statusComponent = target.GetComponent<RoleStatusComponent>();
        motionComponent = target.GetComponent<MotionComponent>();
    }

    public override void frameUpdate(float delta)
    {
        // execute runs on the first frame only.
        if (!isStart)
        {
            isStart = true;
            execute();
        }
        duration -= delta;
        time += delta;
        //避免与其他的混淆
        if (time >= 0.1f)
        {
            // Pushing time far negative means Victory is set once, 0.1 seconds after the start,
            // and not again.
            time = -9999f;
            motionComponent.motion = MotionState.Victory;
            motionComponent.commit();
        }
        // The isComplete check stops complete from running twice if frames keep arriving.
        if (!isComplete && duration <= 0)
        {
            isComplete = true;
            complete();
        }
    }

    public override void execute()
    {
        // Statuses, queued actions and the behaviour tree are cleared so nothing overrides the
        // pose.
        statusComponent.cleanAll();
        target.CleanAction();
        target.behaviorTree = null;
    }

    protected override void complete()
    {
        motionComponent.motion = MotionState.None;
        motionComponent.commit();
        battleData.ShowSettlement = true;
        // Settlement makes BattleSystem stop updating entities, bullets and warnings.
        battleData.state = GameState.Settlement;
        battleData.commit();
    }
}
