/*
 * Behaviour-tree check: picks a target through GetTarget, then compares the squared distance
 * between the two positions with the squared search range. Subclasses can override the range.
 */
using UnityEngine;

/// <summary>
/// 最近的目标在搜索范围内(默认取各技能搜索范围的最大值)
/// </summary>
public class CON_EnemyNearBy : CON_Base
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData data = wData.As<AIEntityWorkingData>();
        GetTarget(data);
        if (target == null)
        {
            return false;
        }
        Vector3 offset = target.GetComponent<MoveComponent>().pos - data.player.GetComponent<MoveComponent>().pos;
        float range = GetSearchRange(data.player.aIConfig);
        // Comparing squares avoids a square root; for example, range 5 accepts squared offsets up
        // to 25.
        return offset.sqrMagnitude <= range * range;
    }

    protected virtual float GetSearchRange(AIConfig aIConfig)
    {
        return aIConfig.GetMaxSearchRange();
    }
}
