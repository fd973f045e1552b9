/*
 * A PreCastOrder scaled by attack speed: its duration is divided by the speed, and the motion
 * plays at that speed until it completes or is interrupted. Its cooldown is the default divided by
 * attack speed rather than reduced by cdReduceRate, and it queues a NormalCastOrder.
 */
using UnityEngine;
public class NormalPreCastOrder : PreCastOrder
{
    public NormalPreCastOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }

    public override void execute()
    {
        float attackSpeed = source.GetComponent<AttributeComponent>().attackSpeedValue;//攻速
        // For example, a duration of 0.6 at speed 1.5 becomes 0.4.
        duration = duration / attackSpeed;
        motionComponent.motionSpeed = attackSpeed;
        motionComponent.commit();
        base.execute();
    }

    protected override void complete()
    {
        resetHero();//预施法结束,速度重置
        base.complete();
    }

    protected override void setCD(AttributeComponent attributeComponent)
    {
        skill.setCD(skill.getDefualCD() / attributeComponent.attackSpeedValue);
        skill.commit();
    }

    protected override CastOrder CreateCastOrder()
    {
        return source.GetOrder<NormalCastOrder>();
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
