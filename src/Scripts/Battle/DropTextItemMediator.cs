/*
 * Floating name label that follows the same two modes as the drop model. In waiting mode it sits
 * 1.2 units above a PickItemEntity and listens for be-pick. In flying mode it homes in on a
 * MoveComponent and then returns to DropTextItemPool. Update moves only the flying mode, and
 * LateUpdate is overridden empty so the base's LateUpdate work does not run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DropTextItemMediator : WorldElement {

    public Text Name;
    private string fx;
    private MoveComponent moveComponent;
    private ItemInfo itemInfo;
    private Vector3 pos;
    private float speed = 5f;
    private float delayTime;
    protected PickItemEntity pickItemEntity;
    /// <summary>
    /// 0 is idle, 1 is flying and 2 is waiting; only 1 moves the label.
    /// </summary>
    private int moveType = 0;

    BattleData battleData;
    private Vector3 vec;
    private float time;
    private float showTime;

    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        this.gameObject.SetActive(false);
        if (pickItemEntity != null) {
            pickItemEntity.unregist("be-pick", OnBePick);
            pickItemEntity = null;
        }
        return base.DoStop();
    }

    public void SetData(string fx, MoveComponent moveComponent, ItemInfo itemInfo, Vector3 pos)
    {
        moveType = 1;
        this.fx = fx;
        this.moveComponent = moveComponent;
        this.itemInfo = itemInfo;
        // The label starts 1.2 units above the drop point, so a drop at (3, 0, 4) puts it at (3,
        // 1.2, 4).
        pos += Vector3.up * 1.2f;
        this.pos = pos;
        this.transform.position = pos;
        setText(itemInfo);
        this.gameObject.SetActive(true);

        // Same timing as the drop model: a 0.6 s pause, then, for non-exp items, 2 s on display
        // and a 0.5 s homing shrink.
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

    private void setText(ItemInfo itemInfo)
    {
        // Coin and diamond labels show the count; every other item shows its quality name.
        if (itemInfo.config.Type == ItemType.Coin) {
            Name.text = itemInfo.count.ToString();
            return;
        }
        if (itemInfo.config.Type == ItemType.Diamond) {
            Name.text = itemInfo.count.ToString();
            return;
        }
        Name.text = itemInfo.GetQualityItemName();
    }

    public virtual void SetData(string fx, PickItemEntity pickItemEntity)
    {
        moveType = 2;
        this.fx = fx;
        this.pickItemEntity = pickItemEntity;
        pickItemEntity.regist("be-pick", OnBePick);
        // Waiting labels neither call ShowExpFx nor set timers; those come from the flying SetData
        // that OnBePick calls.
        this.transform.position = pickItemEntity.GetComponent<MoveComponent>().pos + Vector3.up * 1.2f;
        setText(pickItemEntity.itemInfo);
        this.gameObject.SetActive(true);

        this.transform.localScale = Vector3.one;
    }

    private void ShowExpFx()
    {
        var _pos = Vector3.zero;
        _pos.y = 0.8f;
        // x and z each map a random draw r to -1 + 2r. With y fixed at 0.8, the normalized
        // direction times speed 5 sets the first flight velocity.
        _pos.z = -1 + Utils.CountRoundRandom(0, 1f) * 2;
        _pos.x = -1 + Utils.CountRoundRandom(0, 1f) * 2;
        _pos.Normalize();
        vec = _pos * speed;

        time = 1f;
    }

    void Update()
    {
        switch (moveType) {
            case 1:
                FlyToOwner();
                break;
        }
    }

    private void FlyToOwner()
    {
        if (this.itemInfo == null)
            return;
        if (delayTime > 0) {
            delayTime -= Time.deltaTime;
            return;
        }

        if (itemInfo.config.Type == ItemType.Exp) {
            if (time > 0) {
                time -= Time.deltaTime;
                // For the first half of the 1 s the label follows vec, which turns toward the
                // target at 2 x deltaTime per frame. After that it closes in by 5 x deltaTime of
                // the remaining gap.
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
                this.transform.localScale -= Vector3.one * Time.deltaTime * 1f;

                if (time <= 0)
                    clear();
            }
        }
    }

    private void clear()
    {
        time = 0;
        // showTime is zeroed as well, so a reused label carries no leftover display time.
        showTime = 0;
        system.RemoveBean(this);
        DropTextItemPool.Release(fx, this);
        itemInfo = null;
        moveType = 0;
        if (pickItemEntity != null) {
            pickItemEntity.unregist("be-pick", OnBePick);
            pickItemEntity = null;
        }
    }

    protected override void LateUpdate()
    {
    }

    private void OnBePick(object[] obj)
    {
        var roleEntity = obj[0] as BattleEntity;
        this.SetData(fx, roleEntity.GetComponent<MoveComponent>(), pickItemEntity.itemInfo, pickItemEntity.GetComponent<MoveComponent>().pos);
        // Set after SetData, which resets them to 0.6 and 2, so the picked label starts homing
        // straight away.
        this.showTime = 0;
        this.delayTime = 0;
    }
}
