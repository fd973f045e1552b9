/*
 * Creates and recycles the health bar and the name/level text that float over each role. DoInit
 * subscribes to add-player and remove-player and fills one pool under HpRoot and one under
 * HpTextRoot. DoStart adds players that already exist once the base start resolves. Each add takes
 * one item from each pool, registers both with the system and binds them to the role. Removal
 * hands the matching items back.
 */
using System.Collections.Generic;
using UnityEngine;

public class HpMediator : BaseMediator
{
    List<HpItemMediator> usedHP = new List<HpItemMediator>();
    List<HpTextItemMediator> usedHpText = new List<HpTextItemMediator>();
    BattleData battleData;
    public const string HP_PREFAB_PATH = "Battle/Prefabs/Role/HPPrefab";
    public const string HPTEXT_PREFAB_PATH = "Battle/Prefabs/Role/HPTextPrefab";

    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        battleData.entityComponent.regist("add-player", OnAddPlayer);
        battleData.entityComponent.regist("remove-player", OnRemovePlayer);
        HpPool.Init(app.assetSystem.LoadGameObject(HP_PREFAB_PATH),HpRoot, 21);
        HpTextPool.Init(app.assetSystem.LoadGameObject(HPTEXT_PREFAB_PATH),HpTextRoot, 21);

        return base.DoInit();
    }

    public Transform HpRoot;
    public Transform HpTextRoot;
    public override RSG.IPromise DoStart()
    {
        // Existing players are added in a Then callback, so this runs only after the base start
        // resolves. Any rejection in the chain reaches Catch and is logged.
        return base.DoStart()
                .Then(() =>
                {
                    for (int i = 0; i < battleData.entityComponent.players.Count; i++)
                    {
                        object[] args = { battleData.entityComponent.players[i] };
                        OnAddPlayer(args);
                    }
                })
                .Catch((e)=> {AppLog.Log(e); });
    }

    public override RSG.IPromise DoStop()
    {
        HpPool.Destroy();
        HpTextPool.Destroy();
        battleData.entityComponent.unregist("add-player", OnAddPlayer);
        battleData.entityComponent.unregist("remove-player", OnRemovePlayer);
        return base.DoStop();
    }

    void OnAddPlayer(object[] args)
    {
        var role = args[0] as BattleEntity;
        var mediator = HpPool.Get();
        system.AddMediator(mediator);
        mediator.roleEntity = role;
        // usedHP and usedHpText record the items taken from the pools, so OnRemovePlayer can find
        // them by role.
        usedHP.Add(mediator);
        var textMediator = HpTextPool.Get();
        system.AddMediator(textMediator);
        textMediator.roleEntity = role;
        usedHpText.Add(textMediator);
    }
    void OnRemovePlayer(object[] args)
    {
        // Matching is by reference against args[0], and each loop stops at its first match. One
        // role is therefore expected to own at most one bar and one text item.
        for (int i = 0; i < usedHP.Count; i++)
        {
            if (usedHP[i].roleEntity == args[0])
            {
                system.RemoveBean(usedHP[i]);
                usedHP.Remove(usedHP[i]);
                break;
            }
        }
        for (int i = 0; i < usedHpText.Count; i++)
        {
            if (usedHpText[i].roleEntity == args[0])
            {
                system.RemoveBean(usedHpText[i]);
                usedHpText.Remove(usedHpText[i]);
                break;
            }
        }
    }
}
