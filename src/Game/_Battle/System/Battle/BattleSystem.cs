/*
 * Drives the battle loop. It registers with the update system on start, then each frame advances
 * the sequence queue, entities, bullets and warnings. Each secondUpdate call counts down the prop
 * spawn timers. DoStart resets the map index, seeds damage statistics for boss battles, and adds
 * every player to the safe area's hit list. DoStop unregisters from updates.
 */
using RSG;
using UnityEngine;
using UniRx;

public class BattleSystem : BaseSystem, UpdateAble
{
    protected BattleData battleData;
    protected MapInfo mapInfo;
    public override IPromise DoInit() {
        // as yields null for any other data type, and the next line then fails.
        battleData = stageData as BattleData;
        mapInfo = battleData.mapInfo;
        return base.DoInit();
    }

    public override IPromise DoStart() {
        app.updateSystem.regist(this);
        battleData.currentMapIndex = 0;
        battleData.commit();
        if (battleData.battleType == BattleType.Boss) {
            battleData.damageStatisticComponent.InitData(
                battleData.entityComponent.players, battleData.bossInfo);
        }
        battleData.entityComponent.safeAreaEntity.addToHit(battleData.entityComponent.players);
        return base.DoStart();
    }

    public override IPromise DoStop() {
        app.updateSystem.unregist(this);
        return base.DoStop();
    }

    public void frameUpdate(float delta) {
        // The queue advances even during Prepare, Settlement or guide pauses.
        battleData.queue.frameUpdate(delta);
        // While the guide stops updates, only the player entity advances.
        if (app.appData.guideData.isStopUpdate)
        {
            battleData.playerInfo.frameUpdate(delta);
            return;
        }
        // The world freezes in Prepare and Settlement; PlayWinAction switches to Settlement when
        // its victory pose ends.
        if (battleData.state == GameState.Prepare || battleData.state == GameState.Settlement)
        {
            return;
        }

        battleData.entityComponent.frameUpdate(delta);
        battleData.bulletComponent.frameUpdate(delta);
        battleData.warnComponent.frameUpdate(delta);
    }

    public void secondUpdate() {
        foreach (PropSpawn propSpawn in battleData.entityComponent.props) {
            // Only positive timers count down, so a timer already at zero stays idle. Reaching
            // zero spawns one item picked at random from the map's prop list, gives it the
            // battle's damage component and item skills, and commits the spawn point.
            if (propSpawn.Timer > 0) {
                propSpawn.Timer--;
                if (propSpawn.Timer == 0) {
                    ItemConfig itemConfig = Utils.GetRandomInList<ItemConfig>(battleData.mapInfo.props);
                    ItemInfo itemInfo = ItemUtils.CreateItem(app, itemConfig.ID, 1, 0, 0);
                    itemInfo.AddComponent(battleData.damageComponent);
                    SkillUtils.InitItemSkills(app, itemInfo);
                    propSpawn.propInfo = itemInfo;
                    propSpawn.commit(); 
                }
            }
        }
        battleData.entityComponent.secondUpdate();
    }
}
