/*
 * Maps bullet entities to pooled bullet objects. DoInit subscribes to the bullet component's add
 * and remove events. For each projectile config flagged as a bullet, it also fills BulletPool with
 * twenty copies of the model and FxPool with twenty of the blast effect, both keyed by resource
 * path. On add, an item is taken from the pool by the entity's url, added to the system, given its
 * entity and parented under a holder for that url. On remove, the item is found by its entity,
 * removed from the system and returned to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using RSG;

public class BulletMediator : BaseMediator
{
    public Transform BulletRoot;
    /// <summary>
    /// Live items, searched on remove to find the one driving a given entity.
    /// </summary>
    private List<BulletItemMediator> usedBullets =new List<BulletItemMediator>();
    /// <summary>
    /// One holder object per url under BulletRoot, created the first time that url is seen, so live
    /// bullets are grouped by type in the hierarchy.
    /// </summary>
    private Dictionary<string, Transform> bulletLayers = new Dictionary<string, Transform>();

    private BattleData battleData;

    public override IPromise DoInit()
    {
        battleData = (BattleData)this.stageData;
        battleData.bulletComponent.regist("add-bullet", OnAddBullet);
        battleData.bulletComponent.regist("remove-bullet", OnRemoveBullet);


        foreach (ProjectileConfig bulletConfig in app.configData.projectileConfigs.Values)
        {
            // ProjectileType is a flag set, and only configs with the bullet bit are pooled here.
            if ((bulletConfig.ProjectileType & ProjectileType.bullet) > 0)
            {
                if (bulletConfig.Res != "null")
                {
                    GameObject prefab = app.assetSystem.LoadGameObject(bulletConfig.Res);
                    BulletPool.Init(bulletConfig.Res, prefab, BulletRoot, 20);//初始化整个bullet的资源
                }
                if (bulletConfig.BlastFX != "null")
                {
                    GameObject prefab = app.assetSystem.LoadGameObject(bulletConfig.BlastFX);
                    FxPool.Init(bulletConfig.BlastFX, prefab, BulletRoot,20);//初始化击中特效
                }
            }
        }
        
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    

    public override IPromise DoStop()
    {
        BulletPool.Destroy();
        FxPool.Destroy();
        battleData.bulletComponent.unregist("add-bullet", OnAddBullet);
        battleData.bulletComponent.unregist("remove-bullet", OnRemoveBullet);
        return base.DoStop();
    }

    private void OnAddBullet(object[] obj)
    {
        BulletEntity bulletEntity = obj[0] as BulletEntity;
        Transform parent;
        bulletLayers.TryGetValue(bulletEntity.url, out parent);
        if (parent == null)
        {
            parent = new GameObject(bulletEntity.url).transform;
            parent.SetParent(BulletRoot);
            bulletLayers.Add(bulletEntity.url, parent);
        }
        BulletItemMediator item = BulletPool.Get(bulletEntity.url);
        // The item is added to the system before its entity is assigned; the setter then activates
        // it and places it.
        system.AddMediator(item);
        item.bulletEntity = bulletEntity;
        item.transform.SetParent(parent);
        usedBullets.Add(item);
    }

    private void OnRemoveBullet(object[] obj)
    {
        BulletItemMediator item = usedBullets.Find(m => m.bulletEntity == obj[0]);
        system.RemoveBean(item);
        usedBullets.Remove(item);
        // The url is read from the item's own entity, which is the removed one, so the item goes
        // back to the list it came from.
        BulletPool.Release(item.bulletEntity.url, item);
    }

}
