/*
 * Holds the caster in a spasticity period after a cast: execute raises the spasticity count, and
 * complete or Interrupt lowers it. On completion it also re-enables cooldown updates. If the
 * caster has a cached skill, it sets that skill's target, queues a PreCastOrder with its
 * PreCastTime, and removes it from the cache, which chains the next skill.
 */
using Protocol;
using XLua;

public class SpasticityOrder : SkillOrder
{

    RoleStatusComponent statusComponent;

    public SpasticityOrder(BattleData battleData,BattleEntity entity) : base(battleData,entity)
    {

    }

    public override void execute()
    {
        statusComponent = source.GetComponent<RoleStatusComponent>();
        statusComponent.spasticity++;
    }

    protected override void complete()
    {
        statusComponent.spasticity--;
        skill.isUpdateCd = true;

        SkillInfo skillInfo = source.GetCacheOrder();
        if (skillInfo != null)
        {
            SkillUtils.SetSkillTarget(skillInfo, moveComponent, battleData, source);
            PreCastOrder preCastOrder = GetPreCastOrder();

            // clear runs before the skill and duration are assigned, because it resets per-use
            // state.
            preCastOrder.clear();
            preCastOrder.skill = skillInfo;
            preCastOrder.duration = skillInfo.skillConfig.PreCastTime;
            source.AddOrder(preCastOrder);
            source.RemoveCacheOrder(skillInfo);
            return;
        }
    }

    protected virtual PreCastOrder GetPreCastOrder()
    {
        return source.GetOrder<PreCastOrder>();
    }

    public override void Interrupt()
    {
        base.Interrupt();
        statusComponent.spasticity--;
    }

}
