/*
 * Presents one battle entity in the scene. Setting roleEntity caches the entity's components,
 * subscribes to their events and instantiates the hero model and weapon; after that, each event
 * copies component state onto the transform, Animator, collider or audio source. Update writes the
 * weapon's bulletPos world position back into HeroModelComponent every frame. DoInit has to run
 * before roleEntity is set, because the setter compares against battleData. DoStop unsubscribes
 * and destroys the spawned models so the same object can be bound to another entity. The
 * context-menu methods change the entity's data for testing in the editor.
 */
using RSG;
using System;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public class RoleItemMediator : BaseMediator
{


    public Transform ModelParent;
    public Transform arrow;
    public Rigidbody Body;
    Animator hero;
    Transform weapon;
    Transform bulletPos;
    public AudioSource audioSource;

    BattleData battleData;

    [SerializeField]
    CapsuleCollider capsuleCollider;

    MoveComponent moveComponent;
    HeroModelComponent modelComponent;
    MotionComponent motionComponent;
    RoleStatusComponent statusComponent;
    SoundComponent soundComponent;

    [SerializeField]
    BattleEntity _roleEntity;


    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;

        // LayerMask.NameToLayer returns -1 when no "Barrier" layer is defined.
        mask = LayerMask.NameToLayer("Barrier");
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        // Unsubscribing here means a pooled instance later bound to another entity no longer
        // reacts to the previous entity's components.
        moveComponent.unregist("pos-change", OnPosChange);
        moveComponent.unregist("direction-change", OnDirectionChange);
        moveComponent.unregist("show-range", OnShowRange);

        motionComponent.unregist(MotionComponent.MOTION_CHANGE, OnMotionChange);
        motionComponent.unregist(MotionComponent.MOTION_SPEED_CHANGE, OnMotionSpeedChange);

        soundComponent.unregist(SoundComponent.PLAY_SOUND, OnSoundPlay);

        statusComponent.unregist("isDead-change", OnDead);
        statusComponent.unregist("isMove-change", setActionLayout);

        // The model and weapon are created for each entity in RefreshHeroModel and
        // RefreshWeaponModel, so they are destroyed here. Clearing bulletPos stops Update from
        // writing a stale position.
        Destroy(hero.gameObject);

        if (weapon != null)
        {
            Destroy(weapon.gameObject);
        }
        bulletPos = null;
        return base.DoStop();
    }

    /// <summary>
    /// Precondition: the entity carries all five components, because each GetComponent result is
    /// used straight away.
    /// </summary>
    public BattleEntity roleEntity
    {
        get => _roleEntity; set
        {
            _roleEntity = value;
            modelComponent = _roleEntity.GetComponent<HeroModelComponent>();
            moveComponent = _roleEntity.GetComponent<MoveComponent>();
            motionComponent = _roleEntity.GetComponent<MotionComponent>();
            soundComponent = _roleEntity.GetComponent<SoundComponent>();
            statusComponent = _roleEntity.GetComponent<RoleStatusComponent>();

            moveComponent.regist("pos-change", OnPosChange);
            moveComponent.regist("direction-change", OnDirectionChange);
            moveComponent.regist("show-range", OnShowRange);

            motionComponent.regist(MotionComponent.MOTION_CHANGE, OnMotionChange);
            motionComponent.regist(MotionComponent.MOTION_SPEED_CHANGE, OnMotionSpeedChange);

            modelComponent.regist("quaternion-change", OnModelQuaternionChange);

		    statusComponent.regist("isDead-change", OnDead);
            statusComponent.regist("isMove-change", setActionLayout);

            soundComponent.regist(SoundComponent.PLAY_SOUND, OnSoundPlay);

		    // For the local player, sound is heard from this role's position: the camera's
		    // AudioListener is switched off and a listener is added to this object.
		    if (_roleEntity == battleData.playerInfo)
            {
                Camera.main.gameObject.GetComponent<AudioListener>().enabled = false;
                gameObject.AddComponent<AudioListener>();
            }

            // The boss uses a taller, wider capsule collider than the prefab default.
            if (roleEntity == battleData.bossInfo) {
                capsuleCollider.center = new Vector3(0, 2.17f, 0);
                capsuleCollider.radius = 2;
                capsuleCollider.height = 7.92f;
            }

            // The model has to exist before the weapon, because RefreshWeaponModel looks up the
            // weapon mount inside the hero hierarchy.
            RefreshHeroModel();
            RefreshWeaponModel();
        }  
    }


    IIndicateInfo[] IIndicateInfos;


    /// <summary>
    /// The params array itself is cast to the indicator array, so senders pass IIndicateInfo
    /// elements as the event arguments. OnDrawGizmos draws them.
    /// </summary>
    void OnShowRange(params object[] obj)
    {

        IIndicateInfos = (IIndicateInfo[])obj;
    }

    RaycastHit hit;
    Ray ray;
    int mask;

    /// <summary>
    /// Yaw offsets in degrees for the three gizmo rays.
    /// </summary>
    static int[] angles = new int[]{-5,5,0 };

    /// <summary>
    /// Casts three rays of length 10 from the entity position, rotated by -5, +5 and 0 degrees
    /// about the up axis from forward, and draws a gizmo line to each hit point. Gizmos.DrawLine
    /// only draws when it is called from a gizmo callback such as OnDrawGizmos.
    /// </summary>
    void FindRayEntity()
    {
        if (moveComponent == null)
        {
            return;
        }
        Vector3 startOffset = moveComponent.pos + moveComponent.forward *10;
        for (int i = 0; i < angles.Length; i++) {
            var dir = Quaternion.AngleAxis(angles[i], Vector3.up) * moveComponent.forward;
            if (Physics.Raycast(moveComponent.pos, dir, out hit, 10 ))
            {
                Gizmos.DrawLine(moveComponent.pos, hit.point);
            }
        }
    }

     void OnDrawGizmos() {
         if (IIndicateInfos != null) {
             for (int i = 0; i < IIndicateInfos.Length; i++) {
                 IIndicateInfos[i].Draw();
             }
         }

         FindRayEntity();
     }

    /// <summary>
    /// Loads the prefab named by roleConfig.Res and parents it under ModelParent with an identity
    /// local transform. It then sets the Animator's WeaponType integer from the weapon config and
    /// fires the Stand trigger.
    /// </summary>
    void RefreshHeroModel()
    {
        hero = GameObject.Instantiate(app.assetSystem.LoadGameObject(_roleEntity.roleConfig.Res)).GetComponent<Animator>();
        hero.transform.SetParent(ModelParent);
        hero.transform.localPosition = Vector3.zero;
        hero.transform.localEulerAngles = Vector3.zero;
        hero.transform.localScale = Vector3.one;
        var modelComponent = _roleEntity.GetComponent<HeroModelComponent>();
        hero.SetInteger("WeaponType", (int)modelComponent.weaponConfig.WeaponType);
        hero.SetTrigger(MotionState.Stand.ToString());
    }
    void RefreshWeaponModel()
    {
        var weaponParent = hero.transform.Find("Bip001 Prop1/weaponParent");
        if (weapon != null)
        {
            Destroy(weapon.gameObject);
            weapon = null;
        }
        // A weapon skin's resource takes precedence over the base weapon's. An empty name or the
        // literal "null" means no weapon model, so weapon stays null.
        string weaponRes = "";
        if (modelComponent.weaponSkinInfo != null)
        {
            weaponRes = app.configData.skinConfigs[modelComponent.weaponSkinInfo.ID].Res;

        }
        else
        {
            weaponRes = modelComponent.weaponConfig.Res;
        }
        if (string.IsNullOrEmpty(weaponRes) || weaponRes == "null")
        {
            return;
        }
        weapon = GameObject.Instantiate(app.assetSystem.LoadGameObject(weaponRes)).transform;
        weapon.transform.SetParent(weaponParent);
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localEulerAngles = Vector3.zero;
        weapon.transform.localScale = Vector3.one;
        // bulletPos is null when the weapon prefab has no child of that name; Update then skips
        // the write.
        bulletPos = weapon.transform.Find("bulletPos");
    }
    void OnPosChange(params object[] args)
    {
        transform.position = moveComponent.pos;
    }
    private void Update()
    {
        if (bulletPos != null)
        {
            modelComponent.bulletPos = bulletPos.position;
        }
    }

    void OnDirectionChange(params object[] args)
    {
        // The transform and the arrow only turn when the component marks the change as a real
        // change of direction.
        if (moveComponent.IsChangeDirection)
        {
            transform.forward = moveComponent.forward;
            arrow.forward = moveComponent.forward;
        }
    }
    FrontSectorInfo frontSectorInfo = new FrontSectorInfo();

    /// <summary>
    /// Every trigger except the current motion and None is reset before the new one is set, so an
    /// earlier trigger that the Animator has not consumed cannot fire after the newer motion.
    /// MotionState names must match the Animator's trigger names.
    /// </summary>
    void OnMotionChange(params object[] args)
    {

        foreach (object obj in Enum.GetValues(typeof(MotionState)))
        {
            if ((MotionState)obj != motionComponent.motion && (MotionState)obj != MotionState.None)
            {
                hero.ResetTrigger(obj.ToString());
            }
        }
        hero.SetTrigger(motionComponent.motion.ToString());
    }

    void setActionLayout(params object[] args)
    {
        // isMove is used as the weight of Animator layer 1: 0 hides that layer and 1 blends it in
        // fully.
        hero.SetLayerWeight(1, statusComponent.isMove);
    }

    void OnMotionSpeedChange(object[] obj)
    {
        // Animator.speed scales the playback rate of the whole Animator.
        hero.speed = motionComponent.motionSpeed;
    }

    void OnModelQuaternionChange(object[] obj) {
        // The value is assigned to localEulerAngles, so it holds Euler angles in degrees.
        ModelParent.localEulerAngles = modelComponent.quaternion;
    }

    void OnSoundPlay(params object[] obj)
    {
        // The first argument is the clip id; as string gives null if the argument is not a string.
        string url = obj[0] as string;
        audioSource.PlayOneShot(app.audioSystem.GetClipById(url));
    }


    void OnDead(params object[] obj){
        // The collider is off while the entity is dead and back on once isDead clears.
        GetComponent<CapsuleCollider>().enabled = !statusComponent.isDead;
    }

    [ContextMenu("sound")]
    void sound()
    {
        audioSource.Play();
    }

    [ContextMenu("rota")]
    void  rota() {
        
        // Editor test: queues a model rotation of 1440 about the y axis with duration 10.
        HeroModelRotationAction rotationAction = new HeroModelRotationAction( _roleEntity,1440,ModolRotaType.y);
        rotationAction.duration = 10;
        _roleEntity.AddAction(rotationAction);
    }

    [ContextMenu("刷新属性")]
    public void RefreshAttribute()
    {
        AttributeUtils.RefreshSingleAttribute(_roleEntity);
    }

    [ContextMenu("加血")]
    public void addHP()
    {
        // Raises the skill with config id 10007 to level 20000 and sets hp to the maximum, then
        // commits the change.
        _roleEntity.GetComponent<SkillComponent>().GetSkillByConfigId(10007).level = 20000;
        _roleEntity.GetComponent<CurrentAttributeComponent>().hp = _roleEntity.GetComponent<AttributeComponent>().maxHpValue;
        _roleEntity.GetComponent<CurrentAttributeComponent>().commit();
    }

    [ContextMenu("血量为1")]
    public void HPToOne()
    {
        _roleEntity.GetComponent<CurrentAttributeComponent>().hp = 1;
        _roleEntity.GetComponent<CurrentAttributeComponent>().commit();

    }

    [ContextMenu("减cd")]
    public void CDTo0()
    {
        // Writes 0.1 into the CD of each skill's config object.
        var skill = _roleEntity.GetComponent<SkillComponent>().skills;
        for (int i = 0; i < skill.Count; i++)
        {
            skill[i].skillConfig.CD = 0.1f;
        }
    }
}
