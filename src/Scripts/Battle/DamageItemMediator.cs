/*
 * Floating combat number shown over a battle entity. OnShowDamage binds a pooled instance to the
 * entity's MoveComponent and picks its font and text by DamageType. UpdatePosition then drifts it
 * diagonally away from that position each frame. Once half its timer has passed it unbinds, hides
 * and returns itself to DamageTextPool. DoInit must run first, since it sets the drift direction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class DamageItemMediator : WorldElement {

    /// <summary>  持续时间  </summary>
    const float DISAPPEAR_TIMER_MAX = 5f;
    /// <summary>  倒计时  </summary>
    private float disappearTimer;

    /// <summary>
    /// Indexed by damage kind: 0 for plain, poison, invincible and thorns hits, 1 for critical, and
    /// 2 for cure and life steal. At least three fonts must therefore be assigned.
    /// </summary>
    public Font[] fonts;

    /// <summary>  显示伤害的文本  </summary>
    public Text Damage;

    BattleData battleData;
    MoveComponent moveComponent;
    DamageComponent damageComponent;

    public override IPromise DoInit()
    {
        battleData = stageData as BattleData;
        // Drift of one unit per second on x and y, so after 2.5 seconds the offset is (2.5, 2.5,
        // 0).
        moveVector.x = 1;
        moveVector.y = 1;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    private BattleEntity _roleEntity;

    public BattleEntity roleEntity
    {
        get { return _roleEntity; }
    }

    /// <summary>  显示伤害数字  </summary>
    public void OnShowDamage(BattleEntity roleEntity, float damage, DamageType damageType)
    {
        try
        {
            this.gameObject.SetActive(true);
            _roleEntity = roleEntity;
            moveComponent = roleEntity.GetComponent <MoveComponent>();
            damageComponent = roleEntity.GetComponent<DamageComponent>();
            // owner drives UpdatePosition; while it is null the number neither moves nor counts
            // down.
            owner = moveComponent;
            
            // The cast truncates, so 12.7 shows as 12. Cure and life steal rewrite it as +12 and
            // critical as C12.
            Damage.text = ((int)damage).ToString();
            switch (damageType)
            {
                case DamageType.CURE:
                    Damage.font = fonts[2];
                    Damage.text = ("+" + (int)damage);
                    break;
                case DamageType.DAMAGE:
                    Damage.font = fonts[0];
                    break;
                case DamageType.CRITICAL:
                    Damage.font = fonts[1];
                    Damage.text = "C" + (int)damage;
                    break;
                case DamageType.POISION:
                    Damage.font = fonts[0];
                    break;
                case DamageType.Invincible:
                    Damage.font = fonts[0];
                    break;
                case DamageType.Thorns:
                    Damage.font = fonts[0];
                    break;
                case DamageType.LifeSteal:
                    Damage.font = fonts[2];
                    Damage.text = ("+" + (int)damage);
                    break;
            }

            disappearTimer = DISAPPEAR_TIMER_MAX;
        }
        catch (Exception e) { }
    }

    Vector3 moveVector = Vector3.zero;
    Vector3 posOffset = Vector3.zero;
    protected override void UpdatePosition()
    {
        if (owner == null)
            return;
        
        posOffset += moveVector * Time.deltaTime;
        transform.position = owner.pos + posOffset + offset;

        disappearTimer -= Time.deltaTime;
        // Released once the timer falls from 5 to 2.5, so a number stays visible for about 2.5
        // seconds. posOffset is reset so the next reuse starts at its new owner.
        if (disappearTimer <= (DISAPPEAR_TIMER_MAX * 0.5f))
        {
            _roleEntity = null;
            owner = null;
            posOffset = Vector3.zero;
            this.gameObject.SetActive(false);
            DamageTextPool.Release(this);
        }
    }
}
