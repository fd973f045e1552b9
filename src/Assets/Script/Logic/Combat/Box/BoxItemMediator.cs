/*
 * Drives the scene object for one box entity. Assigning boxEntity caches the entity's motion,
 * attribute, move and sound components, subscribes to their events, takes a pooled model and
 * parents it under this transform. After that, events flow from the entity to the view. An hp
 * change that leaves the box dead plays open, turns the collider off and starts a coroutine that
 * sinks the box. A revive plays close, turns the collider back on and raises the box again. Both
 * coroutines only write moveComponent.pos and commit, and the pos-change handler then moves the
 * transform; DoStop unsubscribes from the components the setter cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RSG;

public class BoxItemMediator : BaseMediator
{
    private Animator boxAnimator;
    /// <summary>
    /// Vertical speed in units per second, used by both drop and up; at 3, sinking from y 0 to -5
    /// takes about 1.7 seconds after the delay.
    /// </summary>
    private float speed = 3f;
    public AudioSource audioSource;

    private BattleData battleData;
    /// <summary>
    /// The one running move coroutine, kept so a revive during a drop, or a death during a rise,
    /// stops the other first and the two never write pos at the same time.
    /// </summary>
    private IEnumerator moveRoutine;

    public override IPromise DoInit()
    {
        battleData = (BattleData)this.stageData;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }


    public override IPromise DoStop()
    {
        attributeComponent.unregist("hp-change", OnBoxHpChange);
        motionComponent.unregist(MotionComponent.MOTION_CHANGE, OnMotionChange);
        moveComponent.unregist("pos-change", OnPositionChange);
        soundComponent.unregist(SoundComponent.PLAY_SOUND, OnPlaySound);
        _boxEntity.unregist("revive", OnRevive);
        return base.DoStop();
    }

    MotionComponent motionComponent;
    CurrentAttributeComponent attributeComponent;
    MoveComponent moveComponent;
    SoundComponent soundComponent;
    private BoxEntity _boxEntity;

    /// <summary>
    /// The setter does all the wiring and is the only place these handlers are registered, so
    /// DoStop depends on it having run.
    /// </summary>
    public BoxEntity boxEntity
    {
        set
        {
            _boxEntity = value;
            motionComponent = _boxEntity.GetComponent<MotionComponent>();
            attributeComponent = _boxEntity.GetComponent<CurrentAttributeComponent>();
            moveComponent = _boxEntity.GetComponent<MoveComponent>();
            soundComponent = _boxEntity.GetComponent<SoundComponent>();
            
            motionComponent.regist(MotionComponent.MOTION_CHANGE, OnMotionChange);
            attributeComponent.regist("hp-change", OnBoxHpChange);
            moveComponent.regist("pos-change", OnPositionChange);
            soundComponent.regist(SoundComponent.PLAY_SOUND, OnPlaySound);
            _boxEntity.regist("revive", OnRevive);

            GameObject boxTran = null;
            // The entity's config ID picks the pooled model: 1100 gives box_1, 1200 box_2 and 1300
            // box_3.
            switch (_boxEntity.config.ID)
            {
                case 1100:
                    boxTran = BoxPool.Get("box_1");
                    break;
                case 1200:
                    boxTran = BoxPool.Get("box_2");
                    break;
                case 1300:
                    boxTran = BoxPool.Get("box_3");
                    break;
                default:
                    break;
            }
            boxTran.transform.SetParent(transform);
            boxTran.transform.localPosition = Vector3.zero;
            boxTran.transform.localScale = Vector3.one;
            // The Animator sits on a child of the pooled model, so it is searched for in children.
            boxAnimator = boxTran.GetComponentInChildren<Animator>();
            // Seeds the entity position from where this object already sits in the scene and
            // commits it, so entity and view start at the same point.
            moveComponent.pos = transform.position;
            moveComponent.commit();
        }
        get
        {
            return _boxEntity;
        }
    }

    /// <summary>
    /// Revive reverses a death: the close animation plays, the collider comes back so bullets can
    /// hit the box, and any drop still running is stopped before the rise begins.
    /// </summary>
    private void OnRevive(object[] obj)
    {
        boxAnimator.SetTrigger("close");
        transform.GetComponent<BoxCollider>().enabled = true;
        if (moveRoutine != null)
        {
            app.StopCoroutine(moveRoutine);
        }
        moveRoutine = up();
        app.StartCoroutine(moveRoutine);
    }

    private void OnPositionChange(object[] obj)
    {
        this.transform.position = moveComponent.pos;
    }

    private void OnPlaySound(object[] obj)
    {
        string clipId = obj[0] as string;
        audioSource.PlayOneShot(app.audioSystem.GetClipById(clipId));
    }
    
    private void OnBoxHpChange(object[] obj)
    {
        // Hp changes that leave the box alive are ignored.
        if (_boxEntity.GetComponent<CurrentAttributeComponent>().IsDead)
        {
            boxAnimator.SetTrigger("open");
            // With the collider off, bullets no longer trigger on the opened box.
            transform.GetComponent<BoxCollider>().enabled = false;
            if (moveRoutine != null)
            {
                app.StopCoroutine(moveRoutine);
            }
            moveRoutine = drop();
            app.StartCoroutine(moveRoutine);
        }
    }

    IEnumerator drop()
    {
        // The box stays where it is for two seconds before it starts sinking.
        yield return new WaitForSeconds(2);
        // Steps down once per frame until y is -5 or lower; the last step can pass -5 by up to one
        // frame's movement.
        while (moveComponent.pos.y > -5)
        {
            moveComponent.pos = new Vector3(moveComponent.pos.x, moveComponent.pos.y - speed* Time.deltaTime, moveComponent.pos.z);
            moveComponent.commit();
            yield return null;
        }
    }

    IEnumerator up()
    {
        // Rises once per frame until y reaches 0, then snaps to exactly 0 so a frame-step
        // overshoot does not leave the box above that height.
        while (moveComponent.pos.y < 0f)
        {
            moveComponent.pos = new Vector3(moveComponent.pos.x, moveComponent.pos.y + speed * Time.deltaTime, moveComponent.pos.z);
            moveComponent.commit();
            yield return null;
        }
        moveComponent.pos = new Vector3(moveComponent.pos.x, 0f, moveComponent.pos.z);
        moveComponent.commit();
    }

    private void OnMotionChange(object[] obj)
    {
        // Only the Hited motion reacts, by playing the attack trigger; other motion states do
        // nothing here.
        if (motionComponent.motion == MotionState.Hited)
        {
            boxAnimator.SetTrigger("attack");
        }
    }
}
