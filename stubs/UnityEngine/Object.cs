// Stand-in for UnityEngine's Object: the base of everything the engine owns; a destroyed object compares equal to null, as in Unity.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId = 1;

        private int instanceId;
        private string m_Name = "";
        internal bool destroyed;

        public Object()
        {
            instanceId = nextInstanceId++;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value ?? "";
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        // Alive: not null and not destroyed.
        internal static bool IsAlive(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x);
            bool yAlive = IsAlive(y);
            if (!xAlive || !yAlive)
            {
                return xAlive == yAlive;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o is null)
            {
                return other == null && !IsAlive(this);
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // Copies the whole object tree (a component: its GameObject's tree, returning the matching component of the copy).
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null);
        }

        // As above, with the copy placed under `parent`, keeping the original's local position, rotation and scale.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent);
        }

        // Destroys a GameObject (with its children) or a component at the end of the current frame.
        public static void Destroy(Object obj)
        {
            EngineLoop.QueueDestroy(obj);
        }

        // Keeps the object's root alive when a new scene is loaded.
        public static void DontDestroyOnLoad(Object target)
        {
            // Here a child object or its component marks its root, whereas Unity applies this only
            // to root objects and warns for any other.
            GameObject go = target as GameObject;
            if (go is null && target is Component component)
            {
                go = component.gameObject;
            }
            if (IsAlive(go))
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        // An asset copy (a placeholder sprite, a text asset ...): the same values under a new identity.
        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = nextInstanceId++;
            copy.m_Name = m_Name + "(Clone)";
            return copy;
        }
    }
}
