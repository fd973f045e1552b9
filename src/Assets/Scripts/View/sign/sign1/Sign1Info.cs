/*
 * State of one day in the sign1 flow: its 1-based day, two claim flags and its config. Changing
 * state or state2 raises the same STATE_CHANGE key, so listeners cannot tell which flag changed;
 * changing day raises nothing.
 */
using Newtonsoft.Json;

public class Sign1Info : IData
{
    public const string STATE_CHANGE = "state-change";

    private int _day;
    public int day
    {
        get { return _day; }
        set
        {
            if (value != _day)
            {
                _day = value;
            }
        }
    }

    private bool _state;
    public bool state
    {
        get { return _state; }
        set
        {
            if (_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    private bool _state2;
    public bool state2
    {
        get { return _state2; }
        set
        {
            if(_state2 != value)
            {
                _state2 = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    /// <summary>
    /// Not written to JSON, so GetSign1Cmd reattaches the config after every load.
    /// </summary>
    [JsonIgnore]
    public SignConfig config;
}
