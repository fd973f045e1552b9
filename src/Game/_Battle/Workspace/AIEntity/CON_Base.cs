/*
 * Base precondition that finds the player's closest target. In PVP it picks the closest battle
 * entity, otherwise the closest box. If none is found, it falls back to a box in PVP or to the
 * boss otherwise. The result goes into the protected target field.
 */
using System;

public abstract class CON_Base : BTPrecondition
{
    protected BaseEntity target;
    protected void GetTarget(AIEntityWorkingData thisData)
    {
        target = thisData.battleData.entityComponent.GetClosestEntity(thisData.player,
            thisData.battleData.battleType == BattleType.PVP ? new Func<BaseEntity, bool>(t => t is BattleEntity) : t => t is BoxEntity);
        if (target == null)
        {
            target = thisData.battleData.entityComponent.GetClosestEntity(thisData.player,
                thisData.battleData.battleType == BattleType.PVP ? new Func<BaseEntity, bool>(t => t is BoxEntity) : t => t == thisData.battleData.bossInfo);
        }
    }
}
