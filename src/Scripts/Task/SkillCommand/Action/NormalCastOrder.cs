/*
 * A CastOrder whose hit, effect, completion and spasticity times are all divided by the caster's
 * attack speed, read once in execute. For example, CastTime 1.0 at speed 2 completes after 0.5
 * seconds. It also plays the motion at that speed, resets the motion speed to 1 when it completes
 * or is interrupted, and queues a NormalSpasticityOrder instead of the plain one.
 */
using UnityEngine;

public class NormalCastOrder : CastOrder
{
    float speed;
    public NormalCastOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {

    }

    protected override bool CheckHitTime()
    {
        return timer > skill.skillConfig.HitTimes[hitTimes] / speed;
    }

    protected override bool IsExceedFXStartTime()
    {
        return timer >= skill.skillConfig.FXStartTime / speed;
    }

    protected override bool CheckComleteTime()
    {
        return timer >= skill.skillConfig.CastTime / speed;
    }

    /// <summary>
    /// speed is read here before any timing check uses it, which is why base.execute runs after it.
    /// </summary>
    public override void execute()
    {
        speed = source.GetComponent<AttributeComponent>().attackSpeedValue;//攻速
        motionComponent.motionSpeed = speed;
        motionComponent.commit();
        base.execute();
    }

    protected override void complete()
    {
        resetHero();
        base.complete();
    }
    protected override SpasticityOrder CreateSpasticityAction()
    {
        return source.GetOrder<NormalSpasticityOrder>();
    }

    protected override void setSpasticityDuration(SpasticityOrder action)
    {
        action.duration = skill.skillConfig.SpasticityTime / speed;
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
