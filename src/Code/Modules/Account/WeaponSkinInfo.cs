/*
 * Stores one weapon skin's unlock state, raising a change key on state. Its config reference is
 * excluded from JSON.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class WeaponSkinInfo : IData
{
    public int ID;
    public int fragment;
    public const string STATE_CHANGE = "state-change";

    private int _state;
    public int state
    {
        get
        {
            return _state;
        }
        set
        {
            if (_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }
    /// <summary>
    /// This field is not serialized, so after loading from JSON config stays null until it is set,
    /// and GetCareerNameByType depends on it.
    /// </summary>
    [JsonIgnore]
    public SkinConfig config;

    public WeaponSkinInfo()
    {
    }
    public WeaponSkinInfo(SkinConfig config)
    {
        this.config = config;
        this.ID = config.ID;
        // _state already defaults to 0, so this assignment raises no STATE_CHANGE.
        state = 0;
        fragment = config.Fragment;
    }

    public string GetCareerNameByType()
    {
        // Maps the weapon type to a fixed label; unlisted types give an empty string.
        switch (config.Type)
        {
            case WeaponType.Arch:
                return "枪手";
            case WeaponType.Sword:
                
                return "战士";
            case WeaponType.Wand:
                
                return "法师";
            default:
                return "";
        }
    }
}
