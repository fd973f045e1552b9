// Stand-in for UnityEngine.EventSystems' UIBehaviour: the MonoBehaviour base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        // True once the component has been destroyed (a destroyed Object compares equal to null).
        public bool IsDestroyed()
        {
            return this == null;
        }

        // Enabled and on an object that is active in the hierarchy.
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}
