/*
 * A ForceOrder that queues the attack-speed-scaled NormalCastOrder instead of the plain CastOrder.
 */
using UnityEngine;

public class NormalForceOrder : ForceOrder
{
    public NormalForceOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }

    protected override CastOrder CreateCastAction()
    {
        return source.GetOrder<NormalCastOrder>();
    }

}
