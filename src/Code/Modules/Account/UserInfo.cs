/*
 * Holds the player's account data and exposes most fields as properties that call changeProperty
 * with a per-field key when set. The setters compare old and new values first, so assigning the
 * same value raises nothing. The exceptions are selectRoleId and weaponSkin, which notify on every
 * set. Diamond and coin changes also raise the shared PROPERTY_CHANGE key after their own key. The
 * remaining fields are plain counters and timestamps with no notification, and two methods send
 * effect events carrying a start position without changing any state.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

public class UserInfo : IData
{
    public const string PROPERTY_CHANGE = "property-change";

    public string token;

    public long registTime;

    public long lastLoginTime;

    public long lastOfflineTime;

    public const string DIAMOND_CHANGE = "diamond-change";
    private int _diamond;
    public int diamonds
    {
        get
        {
            return _diamond;
        }
        set
        {
            // Both keys are raised after the new value is stored, with the specific key first, so
            // a listener on either key reads the updated value.
            if (_diamond != value)
            {
                _diamond = value;
                changeProperty(DIAMOND_CHANGE);
                changeProperty(PROPERTY_CHANGE);
            }
        }
    }

    public static string COIND_CHANGE = "coin-change";
    /// <summary>
    /// coin is kept as a string. The != operator on strings compares content, so setting an equal
    /// string raises nothing.
    /// </summary>
    private string _coin;
    public string coin
    {
        get
        {
            return _coin;
        }
        set
        {
            if (_coin != value)
            {
                _coin = value;
                changeProperty(COIND_CHANGE);
                changeProperty(PROPERTY_CHANGE);
            }
        }
    }

    public static string EXP_CHANGE = "exp-change";
    private int _exp;
    public int exp
    {
        get
        {
            return _exp;
        }
        set
        {
            if (_exp != value)
            {
                _exp = value;
                // exp and level notify only their own keys, not PROPERTY_CHANGE.
                changeProperty(EXP_CHANGE);

            }
        }
    }

    public static string LEVEL_CHANGE = "level-change";
    private int _level;
    public int level
    {
        get
        {
            return _level;
        }
        set
        {
            if (_level != value)
            {
                _level = value;
                changeProperty(LEVEL_CHANGE);

            }
        }
    }

    public static string RANK_CHANGE = "rank-change";
    /// <summary>
    /// maxDan is a plain field; only Dan and DanStar raise events.
    /// </summary>
    public int maxDan;
    private int _Dan;
    public int Dan
    {
        get
        {
            return _Dan;
        }
        set
        {
            if (_Dan != value)
            {
                _Dan = value;
                changeProperty(RANK_CHANGE);
            }
        }
    }

    public static string STAR_CHANGE = "star-change";
    private int _DanStar;
    public int DanStar
    {
        get
        {
            return _DanStar;
        }
        set
        {
            if (_DanStar != value)
            {
                _DanStar = value;
                changeProperty(STAR_CHANGE);
            }
        }
    }

    public static string NAME_CHANGE = "name-change";
    private string _nick;
    public string nick
    {
        get
        {
            return _nick;
        }
        set
        {
            if (_nick != value)
            {
                _nick = value;
                changeProperty(NAME_CHANGE);
            }
        }
    }

    public int roldId;

    public static string SELECT_ROLE_CHANGE = "role-change";
    private int _selectRoleId;
    public int selectRoleId {
        get
        {
            return _selectRoleId;
        }
        set
        {
            // There is no equality check here, so every assignment, even of the current id, calls
            // changeProperty.
            _selectRoleId = value;
            changeProperty(SELECT_ROLE_CHANGE);
        }
    }

    private int _weaponSkin;
    public static string WEAPON_SKIN_CHANGE = "weapon-skin-change";
    public int weaponSkin {
        get
        {
            return _weaponSkin;
        }
        set
        {
            _weaponSkin = value;
            changeProperty(WEAPON_SKIN_CHANGE);
        }
    }

    public const string GUIDE_CHANGE = "guide-change";
    int _guideId;
    public int guideId
    {
        get
        {
            return _guideId;
        }
        set
        {
            if (_guideId != value)
            {
                _guideId = value;
                changeProperty(GUIDE_CHANGE);
            }
        }
    }

    /// <summary>
    /// Offline coin uses BigInteger, unlike the string coin and int diamond fields.
    /// </summary>
    public System.Numerics.BigInteger offLineCoin;
    public int offLineDiamond;

    public static string DIAL_FREE_COUNT = "dialFRree-change";
    private int _dial_free;
    public int dialFree
    {
        get
        {
            return _dial_free;
        }
        set
        {
            if(_dial_free!=value)
            {
                _dial_free = value;
                changeProperty(DIAL_FREE_COUNT);
            }
        }
    }

    public static string FREE_ALL_SKILL_TIMES = "all-skill-times";
    private int _freeAllSkillTimes;
    public int freeAllSkillTimes
    {
        get
        {
            return _freeAllSkillTimes;
        }
        set
        {
            if (_freeAllSkillTimes != value)
            {
                _freeAllSkillTimes = value;
                changeProperty(FREE_ALL_SKILL_TIMES);
            }
        }
    }

    public static string NEWBIT_EQUIP_TIME = "newbie-equip-time";
    public long lastNewbieEquipTime;
    private int _newbieEquipTime;
    public int newbieEquipTime
    {
        get {
            return _newbieEquipTime;
        }
        set {
            if(_newbieEquipTime !=value)
            {
                _newbieEquipTime = value;
                changeProperty(NEWBIT_EQUIP_TIME);
            }
        }
    }

    public bool IsShowNewbieEquip()
    {
        // True while newbieEquipTime is below 7 and lastNewbieEquipTime, read as DateTime ticks,
        // is not the same day as now according to Utils.SameDay. Example: a newbieEquipTime of 6
        // with a last time from yesterday gives true.
        return newbieEquipTime < 7 && !Utils.SameDay(new DateTime(lastNewbieEquipTime), DateTime.Now);
    }

    public bool IsLogoned;
    // 看广告总次数
    public int videoTimes;
    // 分享总次数
    public int screenTimes;
    public bool IsMoved;
    // 是否第一次被杀
    public bool IsKilled;
    public int winTimes;
    
    public void ShowCoinEffect(Vector3 startPos)
    {
        // Passes startPos along with the event key; no stored value changes.
        changeProperty(SHOW_COIN_EFFECT, startPos);
    }
    public void ShowDiamondEffect(Vector3 startPos)
    {
        changeProperty(SHOW_DIAMOND_EFFECT, startPos);
    }

    public const string SHOW_COIN_EFFECT = "show-coin-effect";
    public const string SHOW_DIAMOND_EFFECT = "show-diamond-effect";
}
