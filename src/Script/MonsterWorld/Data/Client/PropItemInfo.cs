/*
 * Describes one item placed in a slot by its type, id and count. Changing PropId raises
 * WEAP_CHANGE only when the value really differs. The config field is not updated with PropId
 * here; the mediators assign it right after changing PropId.
 */
using System;

public class PropItemInfo : IData
{
    public static string WEAP_CHANGE = "PROP_WEAP_CHANGE";

    public ItemType propType;
    private int _propId;
    public int count;

    [NonSerialized]
    public ItemConfig config;
    
    public int PropId
    {
        get => _propId;
        set
        {
            if (_propId != value)
            {
                _propId = value;
                changeProperty(WEAP_CHANGE,value);
            }
        }
    }


    public PropItemInfo(ItemType propType, int PropId, int count)
    {
        this.propType = propType;
        // Assigned through the property, so a nonzero id raises WEAP_CHANGE during construction,
        // because the field starts at 0.
        this.PropId = PropId;
        this.count = count;
    }

    /// <summary>
    /// Two infos match when they are the same runtime type with equal PropId and propType; count
    /// and config are ignored.
    /// </summary>
    public bool IsSameProp(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        PropItemInfo that = (PropItemInfo)obj;
        if (PropId != that.PropId)
        {
            return false;
        }
        if (!propType.Equals(that.propType))
        {
            return false;
        }
        return true;
    }
}
