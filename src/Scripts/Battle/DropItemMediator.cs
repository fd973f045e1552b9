/*
 * Drop model that either lies on the ground waiting to be picked up or flies into a battle entity.
 * SetData with a PickItemEntity sets the waiting mode, enables the trigger collider and listens
 * for be-pick. A trigger contact with a role records the pickup, and OnBePick switches to the
 * flying mode through the other SetData. Update advances only the flying mode, and clear hands the
 * instance back to DropItemPool under its fx key.
 */
using System;
using UnityEngine;

public class DropItemMediator : BaseMediator
{
    protected string fx;
    protected MoveComponent moveComponent;
    protected ItemInfo itemInfo;
    protected Vector3 pos;
    protected float speed = 5f;
    protected PickItemEntity pickItemEntity;
    protected float delayTime;
    /// <summary>
    /// 0 is idle, 1 is flying to moveComponent and 2 is waiting on the ground; Update acts only on
    /// 1.
    /// </summary>
    private int moveType = 0;
    private Collider collider;
    protected Vector3 vec;
    protected float time;
    protected float showTime;
    public override RSG.IPromise DoInit()
    {
        collider = this.GetComponent<Collider>();
        // Kept off until the waiting mode, so flying drops trigger no pickups.
        collider.enabled = false;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        if (pickItemEntity != null) {
            pickItemEntity.unregist("be-pick", OnBePick);
            pickItemEntity = null;
        }
        return base.DoStop();
    }

    public virtual void SetData(string fx, MoveComponent moveComponent, ItemInfo itemInfo, Vector3 pos)
    {
        moveType = 1;
        this.fx = fx;
        this.moveComponent = moveComponent;
        this.itemInfo = itemInfo;
        this.pos = pos;
        this.transform.position = pos;
        this.gameObject.SetActive(true);

        // Timeline for non-exp items: a 0.6 s pause, 2 s on display, then 0.5 s of homing and
        // shrinking, about 3.1 s in all.
        delayTime = 0.6f;
        switch (itemInfo.config.Type) {
            case ItemType.Exp:
                ShowExpFx();
                break;
            default:
                showTime = 2f;
                time = 0.5f;
                break;
        }

        this.transform.localScale = Vector3.one;
    }

    public virtual void SetData(string fx, PickItemEntity pickItemEntity)
    {
        moveType = 2;
        this.fx = fx;
        this.pickItemEntity = pickItemEntity;
        pickItemEntity.regist("be-pick", OnBePick);
        collider.enabled = true;
        this.transform.position = pickItemEntity.GetComponent<MoveComponent>().pos;
        this.gameObject.SetActive(true);

        this.transform.localScale = Vector3.one;
    }

    private void OnBePick(object[] obj)
    {
        var roleEntity = obj[0] as BattleEntity;
        this.SetData(fx, roleEntity.GetComponent<MoveComponent>(), pickItemEntity.itemInfo, pickItemEntity.GetComponent<MoveComponent>().pos);
        // Zeroed after SetData, which resets them, so a picked item starts flying at once.
        this.showTime = 0;
        this.delayTime = 0;
    }

    private void ShowExpFx()
    {
        var _pos = Vector3.zero;
        _pos.y = 0.8f;
        // Each axis is -1 + 2r. Draws of 0.75 for x and 0.25 for z give (0.5, 0.8, -0.5), which
        // normalizes to about (0.47, 0.75, -0.47) and scales by speed 5 to about (2.34, 3.75,
        // -2.34).
        _pos.z = -1 + Utils.CountRoundRandom(0, 1f) * 2;
        _pos.x = -1 + Utils.CountRoundRandom(0, 1f) * 2;
        _pos.Normalize();
        vec = _pos * speed;

        time = 1f;
    }

    protected virtual void Update()
    {
        switch (moveType) {
            case 1:
                FlyToOwner();
                break;
        }
    }

    /// <summary>
    /// 稍微往上跳一下再被吸收
    /// </summary>
    private void FlyToOwner()
    {
        if (this.itemInfo == null)
            return;
        if (delayTime > 0) {
            delayTime -= Time.deltaTime;
            return;
        }

        if (itemInfo.config.Type == ItemType.Exp) {
            // Exp items fly along vec, bent toward the target, while more than half of the 1 s
            // remains. After that they close in by a 5 x deltaTime fraction of the gap per frame.
            if (time > 0) {
                time -= Time.deltaTime;
                if (time < 0.5f) {
                    this.transform.position = Vector3.Lerp(this.transform.position, moveComponent.pos, (5 * Time.deltaTime));
                }
                else {
                    this.transform.position += vec * Time.deltaTime;

                    Vector3 _vec = moveComponent.pos - this.transform.position;
                    _vec.Normalize();
                    this.transform.position += vec * Time.deltaTime;
                    vec = Vector3.Lerp(vec, _vec, Time.deltaTime * 2f);
                }
                if (time <= 0)
                    clear();
            }
        }
        else {
            if (showTime > 0) {
                showTime -= Time.deltaTime;
                return;
            }

            if (time > 0) {
                time -= Time.deltaTime;

                this.transform.position = Vector3.Lerp(this.transform.position, moveComponent.pos, (5 * Time.deltaTime));
                // Scale drops by one per second, so across the 0.5 s it shrinks from 1 to about
                // 0.5.
                this.transform.localScale -= Vector3.one * Time.deltaTime * 1f;

                if (time <= 0)
                    clear();
            }
        }
    }

    private void clear()
    {
        time = 0;
        // itemInfo becomes null and moveType 0, so FlyToOwner and Update stop acting on the
        // released instance.
        system.RemoveBean(this);
        DropItemPool.Release(fx, this);
        itemInfo = null;
        moveType = 0;
        if (pickItemEntity != null) {
            pickItemEntity.unregist("be-pick", OnBePick);
            pickItemEntity = null;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        pick(other);
    }
    private void OnTriggerStay(Collider other)
    {
        // Stay also calls pick, so an overlapping collider retries on each physics step until
        // BePicked reports the item taken.
        pick(other);
    }
    private void pick(Collider other)
    {
        if (pickItemEntity != null) {
            if (pickItemEntity.BePicked()) {
                return;
            }
        }
        // Disabling the collider first stops further trigger calls on this instance. The other
        // collider's object must carry a RoleItemMediator.
        collider.enabled = false;
        var roleEntity = other.gameObject.GetComponent<RoleItemMediator>().roleEntity;
        roleEntity.drops.Add(pickItemEntity.itemInfo);
        pickItemEntity.BePick(roleEntity);
        pickItemEntity.commit();
    }

}
