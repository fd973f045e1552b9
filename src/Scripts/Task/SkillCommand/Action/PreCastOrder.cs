/*
 * Runs the pre-cast phase of a skill, then hands over to the cast phase. execute sets the skill's
 * cooldown, the pre-cast motion, sound and effect, and turns the caster toward its target. It also
 * adds the skill's speed rate and, when configured, one spasticity count, then calls the pre-cast
 * hook with the first target or the caster itself. complete lowers that count, clears the attack
 * motion unless the cast uses the PreCast motion, and queues a CastOrder. Interrupt reverses the
 * speed rate, motion and count before the shared interrupt path.
 */
using Protocol;
using UnityEngine;

public class PreCastOrder : SkillOrder
{

    RoleStatusComponent statusComponent;

    public PreCastOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {

    }

    public override void execute()
    {

        // SpasticityOrder.complete or SkillOrder.Interrupt sets isUpdateCd back to true.
        skill.isUpdateCd = false;
        AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
        setCD(attributeComponent);
        statusComponent = source.GetComponent<RoleStatusComponent>();
        statusComponent.attackMotion = skill.skillConfig.PreCastMotion;
        if (skill.skillConfig.PreCastSFX != "null")
        {
            SoundComponent soundComponent = source.GetComponent<SoundComponent>();
            soundComponent.soundId = skill.skillConfig.PreCastSFX;
            soundComponent.commit();
        }
        PlayPreCastFx();
        setDirection();
        setSkillRate();
        setInterrupt();

        // Only the first target is passed to the pre-cast hook; with no target the caster passes
        // itself.
        if (skill.skillTarget.Count > 0)
        {
            SkillExecutor.ExecuteSkillPreCast(source, skill.skillTarget[0], skill);
            return;
        }

        SkillExecutor.ExecuteSkillPreCast(source, source, skill);

    }

    void PlayPreCastFx()
    {
        if (skill.skillConfig.PreCastFX != "null")
        {
            source.PlayerSkillFollowFx(skill.skillConfig.PreCastFX, skill.skillConfig.PreCastTime, skill);
            source.commit();
        }
    }

    protected override void complete()
    {

        if ((skill.skillConfig.PreCastInterrupt & CastInterrupt.Spasticity) > 0)
        {
            statusComponent.spasticity--;
        }

        // When the cast phase also uses the PreCast motion, the attack motion is left in place
        // rather than reset to None.
        if (skill.skillConfig.CastMotion != MotionState.PreCast)
        {
            statusComponent.attackMotion = MotionState.None;
        }
        CastOrder castOrder = CreateCastOrder();
        castOrder.clear();
        // The cast's duration comes from CastTime; CastOrder also checks CastTime against its own
        // timer.
        castOrder.duration = skill.skillConfig.CastTime;
        castOrder.skill = skill;
        source.AddOrder(castOrder);
    }

    protected virtual void setCD(AttributeComponent attributeComponent)
    {
        // The cooldown shrinks with cdReduceRate; for example a default of 10 with rate 0.25 gives
        // 10 / 1.25 = 8.
        skill.setCD(skill.getDefualCD() / (1f + attributeComponent.cdReduceRate.value));
        skill.commit();
    }

    void setDirection()
    {
        // Point-like indicate types face the stored targetPoint and Enemy faces the target entity;
        // any other type keeps the current facing.
        if (skill.skillConfig.Indicate == IndicateType.Auto_Near_Point || skill.skillConfig.Indicate == IndicateType.Point || skill.skillConfig.Indicate == IndicateType.Direction || skill.skillConfig.Indicate == IndicateType.RandomEnemy)
        {
            setDirection(skill.targetPoint - moveComponent.pos);
            return;
        }

        if (skill.skillConfig.Indicate == IndicateType.Enemy)
        {
            // tragetEntity must be set for Enemy skills, or this lookup fails.
            setDirection(skill.tragetEntity.GetComponent<MoveComponent>().pos - moveComponent.pos);
        }
    }

    void setDirection(Vector3 direction)
    {
        // The height is dropped so the caster turns only around the vertical axis; a zero
        // horizontal offset normalizes to a zero vector.
        direction.y = 0;
        moveComponent.rotateDirection = direction.normalized;
        moveComponent.forward = moveComponent.rotateDirection;
        moveComponent.commit();
    }

    void setSkillRate()
    {
        // Added here and taken back by CastOrder.resetHero or by this class's Interrupt.
        moveComponent.skillRate += skill.skillConfig.SpeedRate;
    }

    void setInterrupt()
    {
        if ((skill.skillConfig.PreCastInterrupt & CastInterrupt.Spasticity) > 0)
        {
            statusComponent.spasticity++;
        }
    }

    protected virtual CastOrder CreateCastOrder()
    {
        return source.GetOrder<CastOrder>();
    }

    /// <summary>
    /// Mirrors execute: the spasticity check matches setInterrupt, so the count stays balanced if
    /// the pre-cast is cut short.
    /// </summary>
    public override void Interrupt()
    {
        moveComponent.skillRate -= skill.skillConfig.SpeedRate;
        moveComponent.skillRate = 1;
        statusComponent.attackMotion = MotionState.None;
        if ((skill.skillConfig.PreCastInterrupt & CastInterrupt.Spasticity) > 0)
        {
            statusComponent.spasticity--;
        }
        base.Interrupt();
    }
}
