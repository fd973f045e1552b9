/*
 * Manages warning markers. DoInit subscribes to "add-cast" and "remove-cast" and initializes a
 * WarnPool entry for each warn-type projectile config that has a resource. Each add takes an item
 * from the pool, registers it, binds the entity and parents the item under a grouping object for
 * its url. Each remove unregisters the item and releases it to the pool, and DoStop destroys the
 * pool.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;

public class WarnMediator : BaseMediator
{
    public Transform WarnRoot;
    BattleData battleData;
    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        battleData.warnComponent.regist("add-cast", OnAddWarn);
        battleData.warnComponent.regist("remove-cast", OnRemoveWarn);

        foreach (ProjectileConfig p in app.configData.projectileConfigs.Values) {
            // Only Warn projectiles whose resource is not the literal "null" get a pool; each pool
            // is initialized with a count of 1.
            if (p.ProjectileType == ProjectileTypeEnum.Warn && p.Res != "null") {
                GameObject g = app.assetSystem.LoadGameObject(p.Res);
                WarnPool.Init(p.Res, g, WarnRoot, 1);
            }
        }

        return base.DoInit();
    }
    List<WarnItemMediator> usedWarns = new List<WarnItemMediator>();
    Dictionary<string, Transform> warnLayers = new Dictionary<string, Transform>();

    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        WarnPool.Destroy();
        battleData.warnComponent.unregist("add-cast", OnAddWarn);
        battleData.warnComponent.unregist("remove-cast", OnRemoveWarn);
        return base.DoStop();
    }

	void OnAddWarn(params object[] obj)
	{


		var warn = obj[0] as WarnEntity;

		Transform layer;

		// One grouping child of WarnRoot is created per resource url on first use and reused after
		// that.
		warnLayers.TryGetValue(warn.url, out layer);
        if (layer == null) {

            layer = new GameObject(warn.url).transform;
            layer.SetParent(WarnRoot);
            warnLayers.Add(warn.url, layer);
        }
        
		var item = WarnPool.Get(warn.url);

        system.AddMediator(item);
        item.warnEntity = warn;
        item.transform.SetParent(layer);
        usedWarns.Add(item);
	}
	void OnRemoveWarn(params object[] obj)
	{
		// The item is matched by entity reference. Its warnEntity is still set after RemoveBean,
		// so Release gets the right url key.
		var item = usedWarns.Find(m => m.warnEntity == obj[0]);
		system.RemoveBean(item);
		usedWarns.Remove(item);
        WarnPool.Release(item.warnEntity.url, item);
	}
}
