/*
 * Holds one level reward entry: its config ID, two claim flags and the player experience config it
 * belongs to. Both state setters fire the same STATE_CHANGE event, and only when the value
 * actually changes.
 */
using cfg.extend;
using Newtonsoft.Json;
using System;

public class LevelRewardInfo : IData
{
    public int ID;
    [JsonIgnore] public const string STATE_CHANGE = "state-change";
    private bool _state;
    private bool _state2;
    /// <summary>
    /// Because this is left out of the JSON, it is null after loading until GetLevelRewardCmd sets
    /// it again by ID.
    /// </summary>
    [JsonIgnore] public PlayerExpConfig config;
    public bool state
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

    public bool state2
    {
        get
        {
            return _state2;
        }
        set
        {
            if (_state2 != value)
            {
                _state2 = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }
}
