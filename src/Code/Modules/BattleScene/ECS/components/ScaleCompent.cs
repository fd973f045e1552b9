/*
 * Holds the scale of a bullet or warning, starting at Vector3.one. Whenever a different vector is
 * assigned, it raises SCALE_CHANGE with the new value.
 */
using UnityEngine;

/// <summary>
/// 子弹/警告的缩放(如逐渐伸长的子弹)
/// </summary>
public class ScaleCompent : IData, IComp
{
    public const string SCALE_CHANGE = "scale-change";

    private Vector3 _scale = Vector3.one;
    public Vector3 scale
    {
        get
        {
            return _scale;
        }
        set
        {
            if (_scale != value)
            {
                _scale = value;
                changeProperty(SCALE_CHANGE, _scale);
            }
        }
    }
}
