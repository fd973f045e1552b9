/// <summary>
/// 角色状态: 各状态用计数叠加(buff 加一层 +1, 移除 -1), 大于 0 即生效
/// </summary>
public class RoleStatusComponent : IData, IComp
{
    public const string IS_MOVE_CHANGE = "isMove-change";
    public const string IS_DEAD_CHANGE = "isDead-change";

    //施法中的动作
    public MotionState attackMotion = MotionState.None;

    //僵直: 不能移动和转向
    public int spasticity;
    //受击中
    public int isHited;
    //眩晕
    public int stun;
    //冰冻: 不能行动, 保持当前动作
    public int ice;
    //无敌
    public int invincible;
    //免疫眩晕
    public int immuneStun;
    //免疫减益
    public int immuneDeBuff;
    //免疫受击表现
    public int immuneHitMotion;
    //免疫打断
    public int immuneInterrupt;

    //移动中: 1 移动, 0 停止(乘在移动速度上)
    private int _isMove;
    public int isMove
    {
        get
        {
            return _isMove;
        }
        set
        {
            // The event fires only on an actual change, so calling cleanAll on a role that is
            // already stopped raises nothing.
            if (_isMove != value)
            {
                _isMove = value;
                changeProperty(IS_MOVE_CHANGE);
            }
        }
    }

    private bool _isDead;
    public bool isDead
    {
        get
        {
            return _isDead;
        }
        set
        {
            // Death follows the same rule: setting isDead = true twice raises IS_DEAD_CHANGE once.
            if (_isDead != value)
            {
                _isDead = value;
                changeProperty(IS_DEAD_CHANGE);
            }
        }
    }

    /// <summary>
    /// 清除所有状态(死亡标记除外)
    /// </summary>
    public void cleanAll()
    {
        // The counters are zeroed rather than decremented. Every check below tests > 0 or <= 0, so
        // a count that is later pushed below zero still reads as inactive.
        attackMotion = MotionState.None;
        spasticity = 0;
        isHited = 0;
        stun = 0;
        ice = 0;
        invincible = 0;
        immuneStun = 0;
        immuneDeBuff = 0;
        immuneHitMotion = 0;
        immuneInterrupt = 0;
        // This goes through the property, so a role that was moving raises IS_MOVE_CHANGE. isDead
        // is deliberately left unchanged.
        isMove = 0;
    }

    public bool isStun()
    {
        return stun > 0;
    }

    public bool isIce()
    {
        return ice > 0;
    }

    public bool isCanMove()
    {
        // Movement and rotation are blocked by death, by any stun or ice stack, or by positive
        // spasticity. For example, stun 2 drops to 1 after one removal and still blocks.
        return !isDead && !isStun() && !isIce() && spasticity <= 0;
    }

    public bool isCanRotate()
    {
        return !isDead && !isStun() && !isIce() && spasticity <= 0;
    }

    /// <summary>
    /// 能否播放受击和被击退
    /// </summary>
    public bool isCanHited()
    {
        // Invincibility blocks hit reactions and interrupts, but not debuffs: isCanAddDeBuff
        // checks only immuneDeBuff, and it ignores death as well.
        return !isDead && invincible <= 0 && immuneHitMotion <= 0;
    }

    public bool isCanInterrupt()
    {
        return !isDead && invincible <= 0 && immuneInterrupt <= 0;
    }

    public bool isCanAddDeBuff()
    {
        return immuneDeBuff <= 0;
    }
}
