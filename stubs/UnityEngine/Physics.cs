// Stand-in for UnityEngine's physics: box and capsule colliders as world-space axis-aligned boxes (scaled by lossyScale),
// overlap tests each frame that raise OnTriggerEnter/Stay/Exit and OnCollisionEnter (for pairs with a Rigidbody), and ray
// tests against the boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger { get; set; }

        // The collider's box in world space.
        public Bounds bounds
        {
            // The box takes the scale but not the rotation, so a rotated collider keeps its
            // unrotated extents; Unity's bounds enclose the rotated shape.
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 size = LocalSize();
                size = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z));
                return new Bounds(transform.TransformPoint(LocalCenter()), size);
            }
        }

        internal virtual Vector3 LocalCenter()
        {
            return Vector3.zero;
        }

        internal virtual Vector3 LocalSize()
        {
            return Vector3.one;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter()
        {
            return center;
        }

        internal override Vector3 LocalSize()
        {
            return size;
        }
    }

    // Upright (along y): a box radius*2 wide and max(height, radius*2) tall.
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Vector3 LocalCenter()
        {
            return center;
        }

        internal override Vector3 LocalSize()
        {
            return new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
        }
    }

    /// <summary>
    /// Only its presence matters here, through HasBody in the overlap step; unlike Unity's
    /// Rigidbody, it has no mass, velocity or gravity and moves nothing.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    public class Collision
    {
        private readonly Collider m_Collider;

        internal Collision(Collider other)
        {
            m_Collider = other;
        }

        // The other collider.
        public Collider collider
        {
            get { return m_Collider; }
        }

        public GameObject gameObject
        {
            get { return m_Collider.gameObject; }
        }
    }

    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
        }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        // The pairs that touched in the last physics step.
        private static Dictionary<(int, int), (Collider, Collider)> contacts = new Dictionary<(int, int), (Collider, Collider)>();

        // The nearest enabled collider of an active object that the ray enters within maxDistance (a ray starting inside a
        // collider does not hit it).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        // Every such collider, nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            // Unity leaves the order of RaycastAll's results undefined; nearest first is this
            // stub's own order.
            return Cast(origin, direction, maxDistance).ToArray();
        }

        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Ray ray = new Ray(origin, direction);
            if (ray.direction.sqrMagnitude == 0f)
            {
                return hits;
            }
            // No layer is checked, so colliders on the Ignore Raycast layer are hit too; Unity's
            // Raycast and RaycastAll skip that layer when no layer mask is given.
            foreach (Collider collider in ActiveColliders())
            {
                Bounds box = collider.bounds;
                float distance;
                if (box.Contains(origin) || !box.IntersectRay(ray, out distance) || distance > maxDistance)
                {
                    continue;
                }
                hits.Add(new RaycastHit { collider = collider, point = ray.GetPoint(distance), distance = distance });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        private static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject root in EngineLoop.roots.ToArray())
            {
                if (root.activeInHierarchy)
                {
                    Collect(root.transform, list);
                }
            }
            return list;
        }

        private static void Collect(Transform t, List<Collider> list)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c is Collider collider && collider.enabled && !collider.destroyed)
                {
                    list.Add(collider);
                }
            }
            foreach (Transform child in t.children)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child, list);
                }
            }
        }

        // One physics step: every pair of overlapping colliders (not on the same object or one under the other) of which at least
        // one has a Rigidbody on its object or a parent, as Unity. When either is
        // a trigger: OnTriggerEnter on the first frame, OnTriggerStay after, OnTriggerExit when they part; otherwise
        // OnCollisionEnter on the first frame. Both objects' behaviours get the message with the other collider. A pair that ends
        // because a collider was disabled, deactivated or destroyed raises nothing (as Unity).
        internal static void Simulate()
        {
            List<Collider> colliders = ActiveColliders();
            Bounds[] boxes = new Bounds[colliders.Count];
            bool[] bodies = new bool[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                boxes[i] = colliders[i].bounds;
                bodies[i] = HasBody(colliders[i].transform);
            }
            Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();
            List<(Collider, Collider, bool)> events = new List<(Collider, Collider, bool)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    // Layers play no part, so colliders on any two layers can touch; Unity also
                    // filters pairs through the project's layer collision matrix.
                    if (!(bodies[i] || bodies[j]) || Related(a.transform, b.transform) || !boxes[i].Intersects(boxes[j]))
                    {
                        continue;
                    }
                    (int, int) key = Key(a, b);
                    touching[key] = (a, b);
                    events.Add((a, b, !contacts.ContainsKey(key)));
                }
            }
            Dictionary<(int, int), (Collider, Collider)> before = contacts;
            contacts = touching;
            foreach ((Collider a, Collider b, bool entered) in events)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (trigger)
                {
                    string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
                    SendPair(a, b, message, x => x, typeof(Collider));
                }
                else if (entered)
                {
                    // A solid pair gets only this message: nothing while it stays in contact and
                    // nothing when it parts, whereas Unity also sends OnCollisionStay and
                    // OnCollisionExit.
                    SendPair(a, b, "OnCollisionEnter", x => new Collision(x), typeof(Collision));
                }
            }
            foreach (KeyValuePair<(int, int), (Collider, Collider)> pair in before)
            {
                (Collider a, Collider b) = pair.Value;
                if (!touching.ContainsKey(pair.Key) && (a.isTrigger || b.isTrigger))
                {
                    SendPair(a, b, "OnTriggerExit", x => x, typeof(Collider));
                }
            }
        }

        internal static void Clear()
        {
            contacts.Clear();
        }

        private static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID();
            int y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        private static bool HasBody(Transform t)
        {
            return !(t is null) && (!(t.gameObject.GetComponent<Rigidbody>() is null) || HasBody(t.parent));
        }

        private static bool Related(Transform a, Transform b)
        {
            for (Transform t = a; !(t is null); t = t.parent)
            {
                if (ReferenceEquals(t, b))
                {
                    return true;
                }
            }
            for (Transform t = b; !(t is null); t = t.parent)
            {
                if (ReferenceEquals(t, a))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Usable(Collider c)
        {
            return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        }

        // To every behaviour of each object (disabled ones too, as Unity), with the other collider.
        private static void SendPair(Collider a, Collider b, string message, Func<Collider, object> argument, Type argumentType)
        {
            if (!Usable(a) || !Usable(b))
            {
                return;
            }
            SendTo(a.gameObject, message, argument(b), argumentType);
            if (Usable(a) && Usable(b))
            {
                SendTo(b.gameObject, message, argument(a), argumentType);
            }
        }

        private static void SendTo(GameObject go, string message, object arg, Type argType)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour behaviour && behaviour.awoken && !behaviour.destroyed)
                {
                    EngineLoop.Send(behaviour, message, arg, argType);
                }
            }
        }
    }
}
