/*
 * Spawns pooled visual effects for players, bullets and buffs. DoInit subscribes to the entity and
 * bullet list events and hooks the per-player effect and buff events for players already present.
 * It also registers in FxPool every skill cast and pre-cast effect, every buff effect and five
 * fixed paths, all parented under FxRoot. Each handler unpacks a positional object array, takes an
 * item from FxPool by prefab path, then places and plays it. Buff effects are also tracked per
 * target, so removing a buff can release the matching item.
 */
using System.Collections.Generic;
using UnityEngine;

public class FxMediator : BaseMediator
{
    public Transform FxRoot;
    /// <summary>
    /// Buff effect items grouped by the buffed entity. OnAddBuff appends to this, and OnRemoveBuff
    /// releases and drops entries whose buff matches.
    /// </summary>
    Dictionary<BaseEntity, List<FollowFxItemMediator>> buffFxDic = new Dictionary<BaseEntity, List<FollowFxItemMediator>>();
    BattleData battleData;
    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        battleData.entityComponent.regist("add-player", OnPlayerAdd);
        battleData.entityComponent.regist("remove-player", OnRemovePlayer);

        battleData.bulletComponent.regist("add-bullet", OnAddBullet);
        battleData.bulletComponent.regist("remove-bullet", OnRemoveBullet);

        // Players already in the list raised no add-player event, so the same six subscriptions
        // OnPlayerAdd makes are made here directly.
        int playerCount = battleData.entityComponent.players.Count;
        for (int i = 0; i < playerCount; i++)
        {
            var player = battleData.entityComponent.players[i];
            player.regist("player-fx", playerBattleEntityFx);
            player.regist("play-follow-fx", playFollowFx);
            player.regist("play-skill-follow-fx", playSkillFollowFx);
            player.regist("link-two-pos-fx", LinkTwoPosFx);

            player.GetComponent<BuffComponent>().regist("add-buff", OnAddBuff);
            player.GetComponent<BuffComponent>().regist("remove-buff", OnRemoveBuff);
        }

        // An effect path equal to the literal text "null" is skipped. Every other path is loaded
        // and registered in FxPool under that same path, which is the key later passed to
        // FxPool.Get.
        foreach (var item in app.configData.skillConfigs.Values)
        {
            if (item.CastFX!="null")
            {
                var obj = app.assetSystem.LoadGameObject(item.CastFX);
                FxPool.Init(item.CastFX, obj, FxRoot, 21);
            }

            if (item.PreCastFX != "null")
            {
                var obj = app.assetSystem.LoadGameObject(item.PreCastFX);
                FxPool.Init(item.PreCastFX, obj, FxRoot, 21);
            }
        }

        foreach (var item in app.configData.buffConfigs.Values)
        {
            if (item.Fx != "null")
            {
                var obj = app.assetSystem.LoadGameObject(item.Fx);
                FxPool.Init(item.Fx, obj, FxRoot, 16);
            }
        }

        // These fixed effect paths come from no config and are registered the same way, each keyed
        // by its own path.
        var path1 = "Battle/Prefabs/SpecialEffects/16_FX_YD_shengji";
        var obj1 = app.assetSystem.LoadGameObject(path1);
        FxPool.Init(path1, obj1, FxRoot, 16);
        
        var path2 = "Battle/Prefabs/SpecialEffects/30_FX_YD_shengjijineng";
        var obj2 = app.assetSystem.LoadGameObject(path2);
        FxPool.Init(path2, obj2, FxRoot, 16);
        
        var path3 = "Battle/Prefabs/SpecialEffects/xuanyun";
        var obj3 = app.assetSystem.LoadGameObject(path3);
        FxPool.Init(path3, obj3, FxRoot, 16);
        
        var path4 = "Battle/Prefabs/SpecialEffects/19_FX_YD_baoxiang";
        var obj4 = app.assetSystem.LoadGameObject(path4);
        FxPool.Init(path4, obj4, FxRoot, 10);
        
        var path5 = "Battle/Prefabs/SpecialEffects/21_shouji";
        var obj5 = app.assetSystem.LoadGameObject(path5);
        FxPool.Init(path5, obj5, FxRoot, 20);
        
        
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
       

        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        battleData.entityComponent.unregist("add-player", OnPlayerAdd);
        battleData.entityComponent.unregist("remove-player", OnRemovePlayer);

        battleData.bulletComponent.unregist("add-bullet", OnAddBullet);
        battleData.bulletComponent.unregist("remove-bullet", OnRemoveBullet);

        // Only players still in the list are unhooked here. A player removed earlier was already
        // unhooked in OnRemovePlayer.
        int playerCount = battleData.entityComponent.players.Count;
        for (int i = 0; i < playerCount; i++)
        {
            var player = battleData.entityComponent.players[i];
            player.unregist("player-fx", playerBattleEntityFx);
            player.unregist("play-follow-fx", playFollowFx);
            player.unregist("play-skill-follow-fx", playSkillFollowFx);
            player.unregist("link-two-pos-fx", LinkTwoPosFx);

            player.GetComponent<BuffComponent>().unregist("add-buff", OnAddBuff);
            player.GetComponent<BuffComponent>().unregist("remove-buff", OnRemoveBuff);
        }

        // Bullets still alive keep their explode subscription until now. Removed bullets were
        // unhooked in OnRemoveBullet.
        for (int i = 0; i < battleData.bulletComponent.bullets.Count; i++)
        {
            battleData.bulletComponent.bullets[i].unregist("explode", OnShowBulletExplode);
        }
        return base.DoStop();

    }

    void OnAddBullet(object[] obj)
    {
        var bullet = obj[0] as BulletEntity;
        bullet.regist("explode", OnShowBulletExplode);
    }
    void OnRemoveBullet(object[] obj)
    {
        var bullet = obj[0] as BulletEntity;
        bullet.unregist("explode", OnShowBulletExplode);
    }

    void OnPlayerAdd(object[] obj)
    {
        var role = obj[0] as BattleEntity;
        role.regist("player-fx", playerBattleEntityFx);
        role.regist("play-follow-fx", playFollowFx);
        role.regist("play-skill-follow-fx", playSkillFollowFx);
        role.regist("link-two-pos-fx", LinkTwoPosFx);
        role.GetComponent<BuffComponent>().regist("add-buff", OnAddBuff);
        role.GetComponent<BuffComponent>().regist("remove-buff", OnRemoveBuff);
    }
    void OnRemovePlayer(object[] obj)
    {
        var role = obj[0] as BattleEntity;
        role.unregist("player-fx", playerBattleEntityFx);
        role.unregist("play-follow-fx", playFollowFx);
        role.unregist("play-skill-follow-fx", playSkillFollowFx);
        role.unregist("link-two-pos-fx", LinkTwoPosFx);
        role.GetComponent<BuffComponent>().unregist("add-buff", OnAddBuff);
        role.GetComponent<BuffComponent>().unregist("remove-buff", OnRemoveBuff);
    }

    /// <summary>
    /// Arguments are the prefab path, forward direction and position, in that order. If the pool
    /// yields nothing castable to FxItemMediator, the explosion is skipped.
    /// </summary>
    private void OnShowBulletExplode(object[] obj)
    {
        string prefab = obj[0] as string;
        Vector3 forward = (Vector3)obj[1];
        Vector3 pos = (Vector3)obj[2];

        var fxItem = FxPool.Get(prefab) as FxItemMediator;
        if (fxItem == null)
        {
            return;
        }

        fxItem.transform.position = pos;
        fxItem.transform.forward = forward;
        fxItem.Play(prefab);
    }

    /// <summary>
    /// Uses the same layout as a bullet explosion plus a fourth element, a duration that is applied
    /// after Play.
    /// </summary>
    private void playerBattleEntityFx(object[] obj)
    {
        string prefab = obj[0] as string;
        Vector3 forward = (Vector3)obj[1];
        Vector3 pos = (Vector3)obj[2];
        // This is an unboxing cast, so the fourth element must be a boxed float. A boxed int or
        // double would throw InvalidCastException.
        var time = (float)obj[3];
        var fxItem = FxPool.Get(prefab) as FxItemMediator;
        
        if (fxItem == null)
        {
            return;
        }

        fxItem.transform.position = pos;
        fxItem.transform.forward = forward;
        fxItem.Play(prefab);
        fxItem.SetDurationTime(time);
    }
    private void playFollowFx(object[] obj)
    {
        createFollowFx(obj);
    }

    /// <summary>
    /// The item follows the buff target's MoveComponent and is stored with its BuffInfo, so that
    /// OnRemoveBuff can find and release this exact item later.
    /// </summary>
    void OnAddBuff(object[] obj)
    {
        var buffInfo=obj[0] as BuffInfo;
        if (buffInfo.config.Fx=="null")
        {
            return;
        }
        var moveComp = buffInfo.target.GetComponent<MoveComponent>();
        var fxItem = FxPool.Get(buffInfo.config.Fx) as FollowFxItemMediator;
        if (fxItem == null)
        {
            return;
        }
        fxItem.transform.position = moveComp.pos;
        fxItem.transform.forward = moveComp.forward;
        fxItem.Play(buffInfo.config.Fx);
        fxItem.SetMoveComponent(moveComp);
        fxItem.SetDurationTime(-1);
        fxItem.buff = buffInfo;

        List<FollowFxItemMediator> fxs;
        // TryGetValue leaves fxs null when the target has no list yet, so the first buff effect on
        // a target creates and stores its list.
        buffFxDic.TryGetValue(buffInfo.target, out fxs);
        if (fxs==null)
        {
            fxs=new List<FollowFxItemMediator>();
            buffFxDic.Add(buffInfo.target, fxs);
        }
        fxs.Add(fxItem);
    }
    void OnRemoveBuff(object[] obj)
    {
        var buffInfo = obj[0] as BuffInfo;
        if (buffInfo.config.Fx == "null")
        {
            return;
        }
        List<FollowFxItemMediator> fxs;
        buffFxDic.TryGetValue(buffInfo.target, out fxs);
        if (fxs!=null)
        {
            // The i-- after RemoveAt keeps the index on the element that slid into the freed slot.
            // For example, removing index 1 of [a,b,c] moves c to index 1, which is checked next.
            // Every item tied to this BuffInfo is released.
            for (int i = 0; i < fxs.Count; i++)
            {
                if (fxs[i].buff==buffInfo)
                {
                    FxPool.Release(buffInfo.config.Fx, fxs[i]);
                    fxs.RemoveAt(i--);
                }
            }
        }
    }
    /// <summary>
    /// Shared by playFollowFx and playSkillFollowFx. The arguments are prefab path, target
    /// MoveComponent and float duration. Returns null when the pool gives no FollowFxItemMediator,
    /// so callers must check.
    /// </summary>
    private FollowFxItemMediator createFollowFx(object[] obj)
    {
        string prefab = obj[0] as string;
        MoveComponent target = (MoveComponent)obj[1];
        var fxItem = FxPool.Get(prefab) as FollowFxItemMediator;
        if (fxItem == null)
        {
            return null;
        }

        fxItem.transform.position = target.pos;
        fxItem.transform.forward = target.forward;
        fxItem.Play(prefab);
        fxItem.SetMoveComponent(target);
        fxItem.SetDurationTime((float)obj[2]);
        return fxItem;
    }

    /// <summary>
    /// Extends the follow layout with a SkillInfo at index 3 and a RoleStatusComponent at index 4.
    /// Both are applied only when an item was obtained.
    /// </summary>
    private void playSkillFollowFx(object[] obj)
    {
        var fxItem = createFollowFx(obj);
        if (fxItem == null)
        {
            return;
        }

        fxItem.SetSkill((SkillInfo)obj[3]);
        fxItem.SetRoleStatusComponent((RoleStatusComponent)obj[4]);
    }
    /// <summary>
    /// Stretches one effect between two points by placing it at pos1 facing pos2. For example, pos1
    /// (0,0,0) and pos2 (0,0,5) give forward (0,0,1) and scale.z 5.
    /// </summary>
    private void LinkTwoPosFx(object[] obj)
    {
        string prefab = obj[0] as string;
        Vector3 pos1 = (Vector3)obj[1];
        Vector3 pos2 = (Vector3)obj[2];
        var fxItem = FxPool.Get(prefab);
        fxItem.transform.position =pos1;
        fxItem.transform.forward = (pos2-pos1).normalized;
        
        // Only z is replaced, so x and y keep the item's current local scale.
        Vector3 scale = fxItem.transform.localScale;
        scale.z = Vector3.Distance(pos2, pos1);
        fxItem.transform.localScale=scale;
        
        fxItem.Play(prefab);
        fxItem.SetDurationTime((float)obj[3]);
    }

    /// <summary>
    /// Unity lists this method in the component's inspector context menu. It plays the first fixed
    /// effect at the origin through the bullet-explosion handler.
    /// </summary>
    [ContextMenu("fffff")]
    void TestBulletExplode()
    {
        object[] obj1 = {
            "Battle/Prefabs/SpecialEffects/16_FX_YD_shengji",
             Vector3.zero,
             Vector3.zero,
            };
        OnShowBulletExplode(obj1);
    }
}
