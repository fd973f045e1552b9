/*
 * Moves one pooled bullet object and resolves its hits. Assigning bulletEntity drops the previous
 * entity's subscriptions, subscribes to position, direction and scale events and to the owning
 * skill's interrupt, then activates the object and syncs its transform. Trigger entries forwarded
 * from a collider are sorted by the other object's layer. Hostile living roles and living chests
 * receive the bullet's hit buffs, and barriers receive none. For each of the three, the bullet may
 * end depending on its disappear types, and the blast effect then plays. A skill interrupt removes
 * this mediator from its system.
 */
using UnityEngine;
using RSG;

public class BulletItemMediator : BaseMediator
{
    private const int MAX_ENEMY_COUNT = 20;

    private Collider[] colliders = new Collider[MAX_ENEMY_COUNT];

    private BattleData battleData;
    MoveComponent moveComponent;
    ScaleCompent scaleCompent;

    BulletEntity _bulletEntity;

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
        moveComponent.unregist("pos-change", OnPosChange);
        moveComponent.unregist("direction-change", OnDirectionChange);
        scaleCompent.unregist("scale-change", ScaleChange);
        _bulletEntity.skill.unregist("skill-interrupt", OnSkillInterrupt);
        gameObject.SetActive(false);
        return base.DoStop();
    }

    private void ScaleChange(object[] obj)
    {
        transform.localScale = (Vector3)obj[0];
    }

    public BulletEntity bulletEntity
    {
        set
        {
            // Pooled items are handed new bullets, so the old entity's handlers are removed first;
            // otherwise the old bullet's events would keep moving this object.
            if (_bulletEntity != null)
            {
                moveComponent.unregist("pos-change", OnPosChange);
                moveComponent.unregist("direction-change", OnDirectionChange);
                scaleCompent.unregist("scale-change", ScaleChange);
                _bulletEntity.skill.unregist("skill-interrupt", OnSkillInterrupt);
            }
            _bulletEntity = value;
            moveComponent = _bulletEntity.GetComponent<MoveComponent>();
            moveComponent.regist("pos-change", OnPosChange);
            moveComponent.regist("direction-change", OnDirectionChange);

            scaleCompent = _bulletEntity.GetComponent<ScaleCompent>();
            scaleCompent.regist("scale-change", ScaleChange);

            _bulletEntity.skill.regist("skill-interrupt", OnSkillInterrupt);
            gameObject.SetActive(true);
            // Calling the handlers directly places and turns the object now, before any event
            // arrives; passing null works because neither handler reads its argument.
            OnPosChange(null);
            OnDirectionChange(null);
        }
        get
        {
            return _bulletEntity;
        }
    }

    private void OnSkillInterrupt(object[] obj)
    {
        system.RemoveBean(this);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            RoleItemMediator role = other.GetComponent<RoleItemMediator>();
            // A role is hit only when it is not the bullet's own source, is not dead and is
            // hostile to the bullet by camp.
            if (role != null && role.roleEntity != bulletEntity.source && !role.roleEntity.GetComponent<RoleStatusComponent>().isDead && CampComponent.IsHostile(this.bulletEntity, role.roleEntity))
            {
                SkillExecutor.ExecuteBulletBuffs(_bulletEntity, role.roleEntity, ExecuteTime.HIT);
                if (bulletEntity.IsDisappearType(BulletDisappearType.HitRole))
                {
                    bulletEntity.interrupt();
                    // When a Follow bullet ends on a role, the source's action is also cleared and
                    // its skill is interrupted and marked as interrupted.
                    if (bulletEntity.config.Type == MoveType.Follow)
                    {
                        bulletEntity.source.CleanAction();
                        (bulletEntity.source as BattleEntity).InterruptSkill(bulletEntity.skill);
                        bulletEntity.skill.SkillBeInterrupt();
                        bulletEntity.skill.commit();
                    }
                }
                PlayExplodeFx();
            }
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Chest"))
        {
            BoxItemMediator box = other.GetComponent<BoxItemMediator>();
            // Chests that are already dead are skipped, in line with BoxItemMediator turning their
            // collider off on death.
            if (box != null && box.boxEntity.GetComponent<CurrentAttributeComponent>().IsAlive)
            {
                SkillExecutor.ExecuteBulletBuffs(_bulletEntity, box.boxEntity, ExecuteTime.HIT);
                if (bulletEntity.IsDisappearType(BulletDisappearType.HitChest))
                {
                    bulletEntity.interrupt();
                }
                PlayExplodeFx();
            }
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Barrier"))
        {
            // Barriers apply no buffs; they end the bullet only if its disappear types include
            // HitBarrier, and the blast plays either way.
            if (bulletEntity.IsDisappearType(BulletDisappearType.HitBarrier))
            {
                bulletEntity.interrupt();
            }
            PlayExplodeFx();
        }
    }

    private void PlayExplodeFx()
    {
        // The literal text null in the config means the bullet has no blast effect.
        if (bulletEntity.config.BlastFX != "null")
        {
            // The effect is played through the source entity at the bullet's current position and
            // facing.
            BattleEntity battle = bulletEntity.source as BattleEntity;
            battle.PlayerPosFx(bulletEntity.config.BlastFX, transform.forward, transform.position, 1);
            battle.commit();
        }
    }

    private void OnDirectionChange(object[] obj)
    {
        // Only bullets configured to rotate by direction turn to face their move direction; the
        // others keep the model's rotation.
        if (bulletEntity.config.ModolRotateType == ModolRotateType.Direction)
        {
            transform.forward = moveComponent.forward;
        }
    }

    private void OnPosChange(object[] obj)
    {
        this.transform.position = moveComponent.pos;
    }
}
