/*
 * Creates, places and pools the view for each battle player. DoInit picks spawn points and
 * subscribes to player add and remove on the entity component, and DoStart replays the players
 * that already exist. Each add takes a pooled or new RoleItemMediator, binds it to the entity and
 * moves the entity to the next unused spawn point. A removed player's mediator leaves the system
 * and goes into unusedRoles for reuse.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class RoleMediator : BaseMediator
{
    public const string ROLE_PREFAB_PATH = "Battle/Prefabs/Role/PlayerItem";
    public Transform RoleRoot;
    public List<Transform> totalSpawns;
    public List<Transform> spawns;

    BattleData battleData;

    /// <summary>
    /// Unity calls Reset in the editor; it refills totalSpawns with every direct child of this
    /// object.
    /// </summary>
    private void Reset()
    {
        RoleRoot = this.transform;
        int childCount = this.transform.childCount;
        totalSpawns.Clear();
        for (int i = 0; i < childCount; ++i)
        {
            totalSpawns.Add(this.transform.GetChild(i));
        }
    }
    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        battleData.entityComponent.regist("add-player", OnAddPlayer);
        battleData.entityComponent.regist("remove-player", OnRemovePlayer);
        // One extra point is reserved on top of the enemy count in multiplayer and two otherwise.
        // For example, five enemies outside multiplayer request seven points.
        int num = battleData.battleType == BattleType.Multiplayer ?
               1 : 2;
        spawns = Utils.GetRandomItemInList(totalSpawns, battleData.mapInfo.enemyCount + num);
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        var p =  base.DoStart();
        // Players added before DoStart are bound here once the base start resolves; errors are
        // only logged.
        p.Then(() => {
            for (int i = 0; i < battleData.entityComponent.players.Count; i++)
            {
                
                OnAddPlayer(battleData.entityComponent.players[i]);
            }
        }).Catch(e => {
            AppLog.Log(e);
        });
        return p;
    }
    List<RoleItemMediator> usedRoles = new List<RoleItemMediator>();
    List<RoleItemMediator> unusedRoles = new List<RoleItemMediator>();
    public override IPromise DoStop()
    {
        battleData.entityComponent.unregist("add-player", OnAddPlayer);
        battleData.entityComponent.unregist("remove-player", OnRemovePlayer);
        return base.DoStop();
    }
    void OnAddPlayer(params object[] args)
    {
        var entity = args[0] as BattleEntity;
        entity.GetComponent<SkillComponent>();
        RoleItemMediator mediator;
        if (unusedRoles.Count > 0)
        {
            mediator = unusedRoles[0];
            unusedRoles.RemoveAt(0);
        }
        else
        {
            mediator = GameObject.Instantiate(app.assetSystem.LoadGameObject(ROLE_PREFAB_PATH)).GetComponent<RoleItemMediator>();
        }
        // The roleEntity setter compares against battleData, which the mediator's DoInit assigns,
        // so the mediator is registered with the system before the entity is set.
        system.AddMediator(mediator);
        mediator.roleEntity = entity;
        mediator.transform.SetParent(RoleRoot);
        usedRoles.Add(mediator);

        // Each add uses up one spawn point, so the first add after the list is empty throws on
        // spawns[0].
        var spawn = spawns[0];
        spawns.RemoveAt(0);
        // The entity gets a fresh NavMeshPath and the spawn position, and the change is then
        // committed.
        entity.GetComponent<MoveComponent>().path = new NavMeshPath();
        entity.GetComponent<MoveComponent>().pos =spawn.position;
        entity.GetComponent<MoveComponent>().commit();
    }

    void OnRemovePlayer(params object[] args)
    {
        for (int i = 0; i < usedRoles.Count; i++)
        {
            // The entity is compared by reference with the removed object.
            if (usedRoles[i].roleEntity == args[0])
            {
                system.RemoveBean(usedRoles[i]);
                unusedRoles.Add(usedRoles[i]);
                usedRoles.Remove(usedRoles[i]);
            }
        }
    }
}
