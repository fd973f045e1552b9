/*
 * A SpasticityOrder whose duration is divided by attack speed. It plays the motion at that speed
 * until it completes or is interrupted, and it starts a cached skill with a NormalPreCastOrder.
 */
using UnityEngine;

public class NormalSpasticityOrder : SpasticityOrder
{
    public NormalSpasticityOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }

    public override void execute()
    {
        float attackSpeed = source.GetComponent<AttributeComponent>().attackSpeedValue;//攻速
        duration = duration / attackSpeed;
        motionComponent.motionSpeed = attackSpeed;
        motionComponent.commit();
        base.execute();
    }

    protected override void complete()
    {
        // The motion speed is reset before base.complete queues the next pre-cast; a
        // NormalPreCastOrder sets it again in its own execute.
        resetHero();//施法结束,速度重置
        base.complete();
    }

    protected override PreCastOrder GetPreCastOrder()
    {
        return source.GetOrder<NormalPreCastOrder>();
    }

    public override void Interrupt()
    {
        base.Interrupt();
        resetHero();
    }

    private void resetHero()
    {
        motionComponent.motionSpeed = 1;
        motionComponent.commit();
    }
}
