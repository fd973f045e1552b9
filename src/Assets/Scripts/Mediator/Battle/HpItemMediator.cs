/*
 * Draws one role's health bar and an MVP icon in world space. Setting roleEntity binds the item to
 * the role's move and current-attribute components and chooses Blue for the local player and Red
 * for anyone else. After that, pos-change and hp-change move the item and fill the visible image.
 * The mvp-change subscription lasts from DoInit to DoStop, whichever role is bound.
 */
using UnityEngine;
using UnityEngine.UI;
public class HpItemMediator : WorldElement
{
    public Image Red;
    public Image Blue;
    public GameObject MVPIcon;
    BattleData battleData;
    MoveComponent moveComponent;
    AttributeComponent attributeComponent;
    CurrentAttributeComponent currentAttributeComponent;
    private BattleEntity _roleEntity;

    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        battleData.entityComponent.regist("mvp-change", MVPChange);
        // Runs once so the icon reflects the current MVP state without waiting for an event.
        MVPChange(null);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
       
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        if (_roleEntity != null)
        {
            moveComponent.unregist("pos-change", OnPosChange);
            currentAttributeComponent.unregist("hp-change", OnHpChange);
        }
        _roleEntity = null;
        gameObject.SetActive(false);
        owner = null;
        battleData.entityComponent.unregist("mvp-change", MVPChange);
        return base.DoStop();
    }

    public BattleEntity roleEntity
    {
        get { return _roleEntity; }
        set
        {
            if (roleEntity != null)
            {
                moveComponent.unregist("pos-change", OnPosChange);
                currentAttributeComponent.unregist("hp-change", OnHpChange);
            }
            _roleEntity = value;
            moveComponent = roleEntity.GetComponent<MoveComponent>();
            attributeComponent = roleEntity.GetComponent<AttributeComponent>();
            currentAttributeComponent = roleEntity.GetComponent<CurrentAttributeComponent>();

            moveComponent.regist("pos-change", OnPosChange);
            currentAttributeComponent.regist("hp-change", OnHpChange);

            // Exactly one image ends up active: Blue when this role is battleData.playerInfo, Red
            // otherwise. OnHpChange relies on this to pick which image to fill.
            Red.gameObject.SetActive(roleEntity != battleData.playerInfo);
            Blue.gameObject.SetActive(roleEntity == battleData.playerInfo);

            gameObject.SetActive(true);
            owner = moveComponent;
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
        // Red is checked first, but only one image is active, so only one branch fills. The fill
        // is hp over maxHpValue; for example, 45 of 180 gives 0.25.
        if (Red.gameObject.activeSelf)
        {
            Red.fillAmount = currentAttributeComponent.hp / attributeComponent.maxHpValue;
            return;
        }
        if (Blue.gameObject.activeSelf)
        {
            Blue.fillAmount = currentAttributeComponent.hp / attributeComponent.maxHpValue;
        }
    }

    private void MVPChange(object[] obj)
    {
        // Every item re-evaluates on each mvp-change, so the icon turns off on the old MVP's item
        // and on for the new one.
        MVPIcon.SetActive(battleData.entityComponent.IsMVP(_roleEntity));
    }
}
