/*
 * Tracks whether one dan level's reward has been claimed and raises STATE_CHANGE when that
 * changes.
 */
using system.resource.config;
using System;
using UnityEngine;

public class DanRewardInfo : IData
{
    public const string STATE_CHANGE = "state_change";
    public int id;

    private bool _state;

    /// <summary>
    /// Marked NonSerialized; GetDanRewardDataCmd sets it again from danConfigs by id after loading
    /// from storage.
    /// </summary>
    [NonSerialized]
    public DanConfig config;

    public bool state
    {
        get
        {
            return _state;
        }
        set
        {
            // Assigning the same value again raises no event.
            if(_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }
}
