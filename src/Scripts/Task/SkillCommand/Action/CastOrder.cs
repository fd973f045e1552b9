/*
 * Runs the cast phase of a skill as a timed order driven by frameUpdate. On its first frame it
 * sets the cast motion, queues the configured actions and may add one spasticity count. Each frame
 * it then advances timer, plays the cast effect once its start time passes, fires hit i when timer
 * passes HitTimes[i], and completes once CastTime is reached. Completion undoes the status changes
 * and queues a SpasticityOrder for the same skill. The timing checks are virtual so
 * NormalCastOrder can divide them by attack speed.
 */
using UnityEngine;

public class CastOrder : SkillOrder
{
    /// <summary>
    /// Seconds since the order started; clear resets it.
    /// </summary>
    protected float timer;
    /// <summary>
    /// Index of the next hit to fire, which is also the number of hits fired so far.
    /// </summary>
    protected int hitTimes;
    protected bool isCastFxPlay;//施法阶段特效是否已播放

    /// <summary>
    /// Set in execute and read by resetHero.
    /// </summary>
    RoleStatusComponent statusComponent;

    /// <summary>
    /// Callers invoke this before assigning skill to a fetched order, so all per-cast state has to
    /// be reset here.
    /// </summary>
    public override void clear()
    {
        base.clear();
        hitTimes = 0;
        timer = 0;
        isCastFxPlay = false;
    }

    public CastOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {

    }

    public override void frameUpdate(float delta)
    {
        if (!isStart)
        {
            isStart = true;
            execute();
        }

        // At most one hit fires per frame, even if one long frame passes several hit times.
        timer += delta;
        CheckCastFxTime();
        CheckHit();
        CheckComplete();

    }


    void CheckHit()
    {
        // HitTimes sets the number of hits; for example [0.2, 0.5] fires hit 0 on the first frame
        // with timer above 0.2 and hit 1 on the first frame above 0.5.
        if(hitTimes < skill.skillConfig.HitTimes.Count && CheckHitTime())
        {
            hit(hitTimes);
            PlayHitFx();
            hitTimes++;
        }
    }

    void PlayHitFx()
    {
        // The literal string "null" in the config means there is no effect; this plays once per
        // hit when the effect's occasion is Hit.
        if (skill.skillConfig.CastFX != "null" && skill.skillConfig.FXOccasion == FXOccasion.Hit)
        {

            switch (skill.skillConfig.FXType)
            {
                case FXType.FollowSource:
                    source.PlayerSkillFollowFx(skill.skillConfig.CastFX, skill.skillConfig.FXTime, skill);
                    source.commit();
                    break;
                // skillTarget was refreshed by hit just before this runs. A link is drawn from the
                // bullet position to each target, or to skill.targetPoint when nothing was found.
                case FXType.LinkSourceBulletPosAndTarget:
                    if (skill.skillTarget.Count > 0)
                    {
                        skill.skillTarget.ForEach(target => {
                            source.LinkTwoPosFx(skill.skillConfig.CastFX, heroModelComponent.bulletPos, target.GetComponent<MoveComponent>().pos, skill.skillConfig.FXTime);
                            source.commit();
                            
                        });
                    }
                    else
                    {
                        source.LinkTwoPosFx(skill.skillConfig.CastFX, heroModelComponent.bulletPos, skill.targetPoint, skill.skillConfig.FXTime);
                        source.commit();
                    }
                    break;

            }

        }
    }

    protected virtual bool CheckHitTime()
    {
        return timer > skill.skillConfig.HitTimes[hitTimes];
    }

    protected virtual void CheckCastFxTime()
    {
        // isCastFxPlay limits the cast-occasion effect to one play per cast.
        if (skill.skillConfig.CastFX != "null" && skill.skillConfig.FXOccasion == FXOccasion.Cast && !isCastFxPlay && IsExceedFXStartTime())
        {
            isCastFxPlay = true;

            switch (skill.skillConfig.FXType)
            {
                case FXType.FollowSource:
                    source.PlayerSkillFollowFx(skill.skillConfig.CastFX, skill.skillConfig.FXTime, skill);
                    source.commit();
                    break;
                case FXType.BulletPos:
                    MoveComponent sourceMoveComponent = source.GetComponent<MoveComponent>();
                    HeroModelComponent heroModelComponent = source.GetComponent<HeroModelComponent>();
                    source.PlayerPosFx(skill.skillConfig.CastFX, sourceMoveComponent.forward, heroModelComponent.bulletPos, skill.skillConfig.FXTime);
                    source.commit();
                    break;
            }
        }
    }

    protected virtual bool IsExceedFXStartTime()
    {
        return timer >= skill.skillConfig.FXStartTime;
    }

    void CheckComplete()
    {
        // isComplete stops complete from running again on later frames.
        if (!isComplete && CheckComleteTime())
        {
            isComplete = true;
            complete();
        }
    }

    protected virtual bool CheckComleteTime()
    {
        return timer >= skill.skillConfig.CastTime;
    }

    /// <summary>
    /// Runs once, on the first frameUpdate.
    /// </summary>
    public override void execute()
    {
        statusComponent = source.GetComponent<RoleStatusComponent>();
        statusComponent.attackMotion = skill.skillConfig.CastMotion;
        SkillAction.CreateActions(skill, source);

        // CastInterrupt is a set of flags. When the Spasticity flag is set, the count is raised
        // for the whole cast, and resetHero lowers it on complete or Interrupt, so the two stay
        // paired.
        if((skill.skillConfig.CastInterrupt & CastInterrupt.Spasticity) > 0)
        {
            statusComponent.spasticity++;
        }

    }

    /// <summary>
    /// Refreshes skill.skillTarget for this hit and applies the skill to each target. When there is
    /// no target it still executes once with a null target.
    /// </summary>
    protected void hit(int hitIndex)
    {
        playerHitSFX(hitIndex);
        FindEntity.FindEntitys(battleData, source, skill, hitIndex);
        if (skill.skillTarget.Count>0)
        {
            skill.skillTarget.ForEach(target =>{
                SkillExecutor.ExecuteSkill(source,target,skill,hitIndex);
            });
            return;
        }
        
        SkillExecutor.ExecuteSkill(source,null,skill,hitIndex);
        
    }

    void playerHitSFX(int hitIndex)
    {
        // A non-empty HitSFX list is indexed by hit, so it needs one entry per hit; an empty
        // string there gives that hit no sound.
        if (skill.skillConfig.HitSFX.Count > 0)
        {
            if (!string.IsNullOrEmpty(skill.skillConfig.HitSFX[hitIndex]))
            {
                SoundComponent soundComponent = source.GetComponent<SoundComponent>();
                soundComponent.soundId = skill.skillConfig.HitSFX[hitIndex];
                soundComponent.commit();
            }
        }
    }

    /// <summary>
    /// The spasticity order is cleared before skill and duration are set, because clear resets
    /// per-use state.
    /// </summary>
    protected override void complete()
    {
        resetHero();
        SpasticityOrder spasticityOrder = CreateSpasticityAction();
        spasticityOrder.clear();
        spasticityOrder.skill = skill;
        setSpasticityDuration(spasticityOrder);
        source.AddOrder(spasticityOrder);

    }

    protected virtual void setSpasticityDuration(SpasticityOrder action)
    {
        action.duration = skill.skillConfig.SpasticityTime;
    }

    protected virtual SpasticityOrder CreateSpasticityAction()
    {
        return source.GetOrder<SpasticityOrder>();
    }

    public override void Interrupt()
    {
        resetHero();
        base.Interrupt();
    }

    /// <summary>
    /// Undoes the speed rate added by PreCastOrder, the attack motion, and the spasticity count
    /// that execute added.
    /// </summary>
    private void resetHero()
    {
        moveComponent.skillRate -= skill.skillConfig.SpeedRate;
        moveComponent.skillRate = 1;
        statusComponent.attackMotion = MotionState.None;
        if((skill.skillConfig.CastInterrupt & CastInterrupt.Spasticity) > 0)
        {
            statusComponent.spasticity--;
        }
    }
}
