/*
 * Holds an entity's animation state and playback speed, and records the prior state whenever the
 * state changes.
 */
using UnityEngine;

public class MotionComponent : IData, IComp
{
    public static string MOTION_CHANGE = "motion-change";
    public static string MOTION_SPEED_CHANGE = "motion-speed-change";
    public MotionState preMotion;
    MotionState _motion;
    public MotionState motion {
        get
        {
            return _motion;
        }
        set
        {
            if(_motion!=value)
            {
                // preMotion updates only on a real change, so setting the same state twice leaves
                // preMotion as it was.
                preMotion = _motion;
                _motion = value;
                changeProperty(MOTION_CHANGE);
            }
        }
    }

    float _motionSpeed = 1;
    public float motionSpeed {
        get
        {
            return _motionSpeed;
        }
        set
        {
            if(_motionSpeed!=value)
            {
                _motionSpeed = value;
                changeProperty(MOTION_SPEED_CHANGE);
            }
        }
    }
}
