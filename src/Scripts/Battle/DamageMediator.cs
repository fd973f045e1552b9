/*
 * Turns show-damage events from the battle's DamageComponent into pooled floating numbers. DoInit
 * subscribes and fills DamageTextPool with 42 copies of the damage prefab under DamaeTextRoot.
 * DoStop destroys that pool and the HP pools, then unsubscribes.
 */
using RSG;
using UnityEngine;

/** 血量及显示文本挂载类 */
public class DamageMediator : BaseMediator
{
    /** 上方伤害文本预制路径 */
    public const string DAMAGE_PREFAB_PATH = "Battle/Prefabs/Role/DamagePrefab";
    public Transform DamaeTextRoot;

    BattleData battleData;

    public override IPromise DoInit()
    {
        battleData = stageData as BattleData;
        battleData.damageComponent.regist("show-damage", OnShowDamage);

        DamageTextPool.Init(app.assetSystem.LoadGameObject(DAMAGE_PREFAB_PATH), DamaeTextRoot, 42);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        HpPool.Destroy();
        HpTextPool.Destroy();
        DamageTextPool.Destroy();
        battleData.damageComponent.unregist("show-damage", OnShowDamage);
        return base.DoStop();
    }

    /// <summary> 显示和刷新伤害名字 </summary>
    private void OnShowDamage(object[] args) {

        // args is read as damage, DamageType and target entity. args[0] must be a boxed float,
        // since unboxing any other numeric type throws.
        var roleEntity = args[2] as BattleEntity;

        DamageItemMediator mediator = DamageTextPool.Get();
        this.system.AddMediator(mediator);
        mediator.OnShowDamage(roleEntity, (float)args[0], (DamageType)args[1]);
    }
}
