/*
 * Shows one role's name, level, hp text and rank icon in world space. Setting roleEntity binds the
 * item to the role's components, subscribes to pos-change, hp-change and level-change, and runs
 * each handler once. It also loads the rank icon and sets the name. DoStop removes those three
 * subscriptions, hides the object and clears owner, so the pooled item can be bound again.
 */
using UnityEngine;
using UnityEngine.UI;
public class HpTextItemMediator : WorldElement
{
    BattleData battleData;
    public Text Name;
    public Text Level;
    public Text Hp;
    [SerializeField]
    Image dan;
    MoveComponent moveComponent;
    AttributeComponent attributeComponent;
    CurrentAttributeComponent currentAttributeComponent;
    private BattleEntity _roleEntity;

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
        if (_roleEntity != null)
        {
            moveComponent.unregist("pos-change", OnPosChange);
            currentAttributeComponent.unregist("hp-change", OnHpChange);
            currentAttributeComponent.unregist("level-change", OnLevelChange);
        }
        _roleEntity = null;
        gameObject.SetActive(false);
        owner = null;
        return base.DoStop();
    }

    public BattleEntity roleEntity
    {
        get { return _roleEntity; }
        set
        {
            // Handlers on the previous role are removed before rebinding, so a reused item never
            // listens to two roles.
            if (_roleEntity != null)
            {
                moveComponent.unregist("pos-change", OnPosChange);
                currentAttributeComponent.unregist("hp-change", OnHpChange);
                currentAttributeComponent.unregist("level-change", OnLevelChange);
            }
            _roleEntity = value;
            moveComponent = _roleEntity.GetComponent<MoveComponent>();
            attributeComponent = roleEntity.GetComponent<AttributeComponent>();
            currentAttributeComponent = roleEntity.GetComponent<CurrentAttributeComponent>();

            moveComponent.regist("pos-change", OnPosChange);
            currentAttributeComponent.regist("hp-change", OnHpChange);
            currentAttributeComponent.regist("level-change", OnLevelChange);

            gameObject.SetActive(true);
            owner = moveComponent;
            OnPosChange(null);
            OnHpChange(null);
            OnLevelChange(null);
            // The rank icon is loaded here, once per binding. No subscribed event refreshes it.
            OnDanChange(null);
            Name.text=roleEntity.nick;
        }
    }

    private void OnPosChange(object[] args)
    {
        transform.position = moveComponent.pos;
    }

    private void OnHpChange(object[] args)
    {
        // Both numbers go through Mathf.Round, which rounds halves to even. For example, hp 99.5
        // with max 200.4 shows "100/200".
        Hp.text=Mathf.Round(currentAttributeComponent.hp)+"/"+Mathf.Round(attributeComponent.maxHpValue);
    }
    private void OnLevelChange(object[] args)
    {
        Level.text=currentAttributeComponent.level.ToString();
    }
    void OnDanChange(object[] args)
    {
        // Looks up the dan config by the role's current Dan value and shows its icon through
        // overrideSprite.
        dan.overrideSprite = app.assetSystem.LoadBattleDanIconAsset(app.configData.danConfigs[currentAttributeComponent.Dan].Icon);
    }
}
