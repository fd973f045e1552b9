/*
 * Shared blackboard for the AI behaviour tree. Preconditions and action leaves read and write the
 * controlled player, its target, timers, cooldowns and attack flags here.
 */
using UnityEngine;

public class AIEntityWorkingData: BTWorkData
{
    public BattleData battleData { get; set; }
    public BattleEntity player { get; set; }
    public float patrolTime { get; set; }
    public float chaseTime { get; set; }
    public float escapeTime { get; set; }
    public float attackTime { get; set; }
    public float skillTime { get; set; }

    public bool isAttacking { get; set; }
    public bool isCombo { get; set; }
    public float dieTime = 6.0f;
    public float disappearTimer = 3.0f;

    public BaseEntity target;
    public float attackingTime;
    /// <summary>
    /// This array is indexed by skill slot; the shown preconditions use slots 1 to 4, each holding
    /// a number of seconds after battle start.
    /// </summary>
    public float[] skillOpenTimes = new float[10];

    public float SearchCd;

    public float waitTime;//当前行为持续的时间,比如说等待n秒

    public float MateFindBoxRange;

}
