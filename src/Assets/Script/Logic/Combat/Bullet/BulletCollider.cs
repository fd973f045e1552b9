/*
 * Forwards trigger entries on this object to the bullet mediator set in the inspector, which does
 * all of the hit handling.
 */
using UnityEngine;

public class BulletCollider : MonoBehaviour
{
    [SerializeField]
    private BulletItemMediator bulletItemMediator;

    private void OnTriggerEnter(Collider other)
    {
        bulletItemMediator.OnTriggerEnter(other);
    }
}
