/*
 * Holds which role, weapon and skin a hero model shows, plus a bullet offset and a rotation. Each
 * setter calls changeProperty only when the value differs.
 */
using UnityEngine;

public class HeroModelComponent:IData,IComp
{
    public static string SHIP_CHANGE = "ship-change";
    public static string WEAPON_CHANGE = "weapon-change";
    public const string QUATERNION_CHANGE = "quaternion-change";
    RoleConfig _roleConfig;
    public RoleConfig roleConfig {
        get {
            return _roleConfig;
        }
        set {
            if(_roleConfig!=value)
            {
                _roleConfig = value;
                changeProperty(SHIP_CHANGE);
            }
        }
    }

    ItemConfig _weaponConfig;

    /// <summary>
    /// weaponConfig and weaponSkinInfo share WEAPON_CHANGE, so a listener cannot tell from the key
    /// which one changed.
    /// </summary>
    public ItemConfig weaponConfig {
        get
        {
            return _weaponConfig;
        }
        set
        {
            if(_weaponConfig!=value)
            {
                _weaponConfig = value;
                changeProperty(WEAPON_CHANGE);
            }
        }
    }

    WeaponSkinInfo _weaponSkinInfo;
    public WeaponSkinInfo weaponSkinInfo {
        get
        {
            return _weaponSkinInfo;
        }
        set
        {
            if(_weaponSkinInfo!=value)
            {
                _weaponSkinInfo = value;
                changeProperty(WEAPON_CHANGE);
            }
        }
    }

    public Vector3 bulletPos = new Vector3(0, 0.5f, 0); 

    private Vector3 _quaternion = Vector3.zero;
    /// <summary>
    /// Stored as a Vector3, not a Quaternion. Unity's Vector3 != uses approximate comparison, so
    /// very small changes raise no QUATERNION_CHANGE.
    /// </summary>
    public Vector3 quaternion {
        get
        {
            return _quaternion;
        }
        set
        {
            if(_quaternion!=value)
            {
                _quaternion = value;
                changeProperty(QUATERNION_CHANGE);
            }
        }
    }
}
