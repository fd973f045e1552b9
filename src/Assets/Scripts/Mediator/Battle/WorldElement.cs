using UnityEngine;

/// <summary>
/// A view on the world canvas that follows its owner's world position (raised by offsetY, plus offset) after the frame's
/// moves, and faces the world camera.
/// </summary>
public class WorldElement : BaseMediator
{
    public Transform worldCamera;

    public float offsetY;

    public Vector3 offset;

    protected MoveComponent owner;

    protected virtual void LateUpdate()
    {
        UpdatePosition();
    }

    protected virtual void UpdatePosition()
    {
        if (owner == null)
        {
            return;
        }
        transform.position = owner.pos + Vector3.up * offsetY + offset;
        if (worldCamera != null)
        {
            transform.rotation = worldCamera.rotation;
        }
    }
}
