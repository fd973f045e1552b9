/*
 * Holds an entity's position, facing, collision radius, path-following state and skill speed rate.
 * Setting pos or forward to a new value sends pos-change or direction-change, and ShowRange sends
 * show-range with its indicators. IsInRange compares squared centre distances, so no square root
 * is taken.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 位置与朝向: 位置/朝向变化时通知表现层, 寻路路径, 移动速度的技能倍率
/// </summary>
public class MoveComponent : IData, IComp
{
    public const string POS_CHANGE = "pos-change";
    public const string DIRECTION_CHANGE = "direction-change";
    public const string SHOW_RANGE = "show-range";

    private Vector3 _pos = Vector3.zero;
    public Vector3 pos
    {
        get
        {
            return _pos;
        }
        set
        {
            // Equal values send nothing, so assigning the same position every frame costs no
            // notifications.
            if (_pos != value)
            {
                _pos = value;
                changeProperty(POS_CHANGE);
            }
        }
    }

    private Vector3 _forward = Vector3.forward;
    public Vector3 forward
    {
        get
        {
            return _forward;
        }
        set
        {
            if (_forward != value)
            {
                _forward = value;
                changeProperty(DIRECTION_CHANGE);
            }
        }
    }

    //要转向的方向, RoleRotateAction 每帧把 forward 转过去
    public Vector3 rotateDirection = Vector3.forward;

    //碰撞半径
    public float r;

    //施法时的移动速度倍率
    public float skillRate = 1;

    //寻路路径, 与下一个要走到的路径点
    public NavMeshPath path = new NavMeshPath();
    public int nextPathIndex;

    //表现层是否跟随 forward 转向
    public bool IsChangeDirection = true;

    /// <summary>
    /// 两者中心距离不超过 range
    /// </summary>
    public bool IsInRange(MoveComponent other, float range)
    {
        // Height counts here. With range 3, positions 2 apart on both x and z give 8 <= 9, so they
        // are in range.
        return Vector3.SqrMagnitude(other.pos - pos) <= range * range;
    }

    public bool IsNotInRange(MoveComponent other, float range)
    {
        return !IsInRange(other, range);
    }

    /// <summary>
    /// 显示技能的判定范围(调试用), 参数数组原样交给监听者
    /// </summary>
    public void ShowRange(params IIndicateInfo[] infos)
    {
        changeProperty(SHOW_RANGE, infos);
    }
}
