/*
 * Holds view state for the role preview and announces changes through changeProperty, using the
 * string keys declared here; UIRoleMediator subscribes to each key.
 */
using UnityEngine;
public class UIRoleData : IData
{
    private Vector3

        _localEulerAngles = Vector3.zero;


    /// <summary>
    /// Setting the same angle again raises no ANGLE_CHANGE, so listeners only react to real
    /// changes.
    /// </summary>
    public Vector3 localEulerAngles
    {
        get
        {
            return _localEulerAngles;
        }
        set
        {
            if (_localEulerAngles != value)
            {
                _localEulerAngles = value;
        changeProperty(ANGLE_CHANGE);}
        }
    }

    public const string ANGLE_CHANGE = "angle-change";//属性改变名称
    public const string CREATE_CAI_DAI = "create-cai-dai";//显示升级
    
    public const string CHANGE_WEAPON_SKIN = "change-weapon-skin";//属性改变名称

    public MotionState motion
    {
        get
        {
            return _motion;
        }

        set
        {
            if (_motion != value)
            {
                _motion = value;
                changeProperty(MOTION_CHANGE);
            }
        }
    }

    public const string MOTION_CHANGE = "motion-change";//属性改变名称

    MotionState _motion;

    public void CreateCaiDai()
    {
        changeProperty(CREATE_CAI_DAI);
    }
    /// <summary>
    /// The skin resource path travels as the event's first argument, and ChangeWeaponSkin reads it
    /// back as obj[0].
    /// </summary>
    public void UpdateWeaponSkin(string res)
    {
        changeProperty(CHANGE_WEAPON_SKIN,res);
    }
}
