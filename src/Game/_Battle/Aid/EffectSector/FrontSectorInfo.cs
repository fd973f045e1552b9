/*
 * Tests whether a point, or a mover with a radius, lies inside a horizontal sector set by SetData,
 * and draws that sector as gizmos. IsInRange checks distance first and then angle; the
 * IsNotInRange forms just negate it.
 */
using UnityEngine;

public class FrontSectorInfo : IIndicateInfo
{
    public Vector3 _pos;
    public float _r;
    public Vector3 _direction;
    /// <summary>
    /// _angle is the full width of the sector in degrees, with half lying on each side of
    /// _direction.
    /// </summary>
    public float _angle;

    public bool IsInRange(Vector3 pos, float r = 0.0f) {
        if (!checkInR(pos, r)) {
            return false;
        }
        if (!checkInAngle(pos)) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The mover's radius widens only the distance test; the angle test uses its centre.
    /// </summary>
    public bool IsInRange(MoveComponent moveComponent) {
        return IsInRange(moveComponent.pos, moveComponent.r);
    }

    public bool IsNotInRange(Vector3 pos, float r = 0.0f) {
        return !IsInRange(pos, r);
    }

    public bool IsNotInRange(MoveComponent moveComponent) {
        return !IsInRange(moveComponent.pos, moveComponent.r);
    }

    public void SetData(Vector3 pos, float r, Vector3 direction, float angle) {
        this._pos = pos;
        this._r = r;
        this._direction = direction;
        this._angle = angle;
    }

    private bool checkInAngle(Vector3 pos) {

        Vector3 direction = pos - _pos;
        float angleSpace = Vector3.Angle(direction, _direction);
        // Doubling the offset angle compares it with the full width. With _angle 90, a point 40
        // degrees off passes (80 <= 90) and one 50 degrees off fails.
        return _angle >= angleSpace * 2;
    }

    /// <returns>目标是否在范围内</returns>
    private bool checkInR(Vector3 pos, float targetR = 0.0f) {
        // Squared distances avoid a square root. With _r 3 and targetR 1, any point up to 4 units
        // away is accepted.
        float dis = _r + targetR;
        return Vector3.SqrMagnitude(_pos - pos) <= dis * dis;
    }

    private Vector3 GetVector(Vector3 start, Vector3 end) {
        return end - start;
    }

    public void Draw()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(_pos, _r);

        Gizmos.color = Color.red;
        // Each edge is _direction turned by half the width about Y and scaled by _r, so its length
        // equals _r only when _direction has unit length.
        Vector3 leftPos = Quaternion.AngleAxis(_angle / 2.0f, Vector3.up) * _direction * _r + _pos;
        Vector3 rightPos = Quaternion.AngleAxis(- _angle / 2.0f, Vector3.up) * _direction * _r + _pos;
        Gizmos.DrawLine(_pos, leftPos);
        Gizmos.DrawLine(_pos, rightPos);
    }

}
