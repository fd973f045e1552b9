/*
 * Shows one box's health bar in world space. Setting boxEntity binds the item to the box's move
 * and current-attribute components. After that, the pos-change and hp-change events move the item
 * and refill its slider. DoStop drops both handlers, hides the object and clears owner, so a
 * pooled item can be bound to another box later.
 */
using UnityEngine;
using UnityEngine.UI;
public class BoxHpItemMediator : WorldElement
{
    public Slider hp;
    BattleData battleData;
    MoveComponent moveComponent;
    AttributeComponent attributeComponent;
    CurrentAttributeComponent currentAttributeComponent;
    private BoxEntity _boxEntity;

    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
       
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        if (_boxEntity != null)
        {
            moveComponent.unregist("pos-change", OnPosChange);
            currentAttributeComponent.unregist("hp-change", OnHpChange);
        }
        _boxEntity = null;
        gameObject.SetActive(false);
        owner = null;
        return base.DoStop();
    }

    public BoxEntity boxEntity
    {
        get { return _boxEntity; }
        set
        {
            // Rebinding first removes the handlers from the old box's components, so one item
            // never listens to two boxes.
            if (boxEntity != null)
            {
                moveComponent.unregist("pos-change", OnPosChange);
                currentAttributeComponent.unregist("hp-change", OnHpChange);
            }
            _boxEntity = value;
            moveComponent = boxEntity.GetComponent<MoveComponent>();
            attributeComponent = boxEntity.GetComponent<AttributeComponent>();
            currentAttributeComponent = boxEntity.GetComponent<CurrentAttributeComponent>();

            moveComponent.regist("pos-change", OnPosChange);
            currentAttributeComponent.regist("hp-change", OnHpChange);

            gameObject.SetActive(true);
            owner = moveComponent;
            // Both handlers run once right away, so the bar starts at the box's current position
            // and health instead of waiting for the first event.
            OnPosChange(null);
            OnHpChange(null);
        }
    }

    private void OnPosChange(object[] args)
    {
        transform.position = moveComponent.pos;
    }

    private void OnHpChange(object[] args)
    {
        // The slider value is the ratio of current hp to maxHp. For example, 30 of 120 sets 0.25.
        hp.value = currentAttributeComponent.hp / attributeComponent.maxHp.value;
    }
}
