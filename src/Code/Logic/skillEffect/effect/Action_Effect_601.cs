/*
 * Applies a hit reaction to a valid target. When the source is a BattleEntity, it spawns a hit
 * effect at the target. A hittable BattleEntity then gets a HeroHitedAction queued, while a box
 * switches to its Hited motion and plays a hit sound. Skill and buff execution share the same path
 * after ValidTarget.
 */
using UnityEngine;

public class Action_Effect_601 : BaseEffect
{

    public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        ExecuteToTarget(source, target, skill, effect);
    }

    public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (!ValidTarget(source, target, effect))
        {
            return;
        }
        ExecuteToTarget(source, target, skill, effect);
    }

    private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        float pause = 0;
        if (source is BattleEntity)
        {
            BattleEntity battle = source as BattleEntity;
            MoveComponent moveComponent = target.GetComponent<MoveComponent>();
            // Reads position and facing from the target's MoveComponent, raised half a unit, so
            // the target must have a MoveComponent.
            battle.PlayerPosFx("Battle/Prefabs/SpecialEffects/21_shouji", moveComponent.forward, moveComponent.pos+Vector3.up*0.5f,1);

            battle.commit();
        }

        if (target is BattleEntity)
        {
            if (target.GetComponent<RoleStatusComponent>().isCanHited())
            {
                HeroHitedAction action = new HeroHitedAction(target);
                // With a base value of 0 and the level fixed at 1, the duration is
                // effect.BaseValue for most value types and 0 for BASE_PERCENT. LvUpValue never
                // applies here.
                action.duration = GetFinalValue(pause, effect, 1);
                (target as BattleEntity).AddAction(action);
            }
        }
        else if (target is BoxEntity)
        {
            MotionComponent component = target.GetComponent<MotionComponent>();
            // MotionComponent only fires its change when the state differs, so a box already in
            // Hited raises no new motion event. The sound setter, by contrast, fires on every
            // assignment.
            component.motion = MotionState.Hited;
            component.commit();

            SoundComponent sound = target.GetComponent<SoundComponent>();
            sound.soundId = "box_hit";
            sound.commit();
        }

    }
}
