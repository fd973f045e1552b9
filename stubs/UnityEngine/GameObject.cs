// Stand-in for UnityEngine's GameObject: a named node of the object tree with its components, active flag, tag and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly Transform m_Transform;
        private bool m_ActiveSelf = true;
        private string m_Tag = "Untagged";
        private int m_Layer;

        // A prefab asset (built by Resources) is outside the world: never active in the hierarchy, never updated.
        internal bool isAsset;
        internal bool dontDestroyOnLoad;

        // Being built by the layout loader or Instantiate (no messages until it is complete), or being destroyed.
        internal bool building;
        internal bool dying;

        public GameObject(string name)
            : this(name, false, false)
        {
        }

        internal GameObject(string name, bool rectTransform, bool asset)
        {
            this.name = name;
            isAsset = asset;
            if (!isAsset)
            {
                EngineLoop.roots.Add(this);
            }
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            Attach(m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && !dying && !isAsset && activeInTree; }
        }

        // Active through its own chain of parents, asset or not (also used by the child searches, which work on prefab assets).
        internal bool activeInTree
        {
            get
            {
                Transform parent = m_Transform.parent;
                return m_ActiveSelf && (parent is null || parent.gameObject.activeInTree);
            }
        }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value ?? "Untagged"; }
        }

        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        // Sets the flag only (the layout loader and Instantiate, before the object is woken).
        internal void SetActiveRaw(bool value)
        {
            m_ActiveSelf = value;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            EngineLoop.RefreshTree(this);
        }

        // The first active object of that name in the world ("a/b" looks a path up from a root).
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                GameObject found = EngineLoop.FindPath(name.TrimStart('/'));
                return found != null && found.activeInHierarchy ? found : null;
            }
            foreach (GameObject root in EngineLoop.roots.ToArray())
            {
                GameObject found = root.FindActive(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private GameObject FindActive(string objectName)
        {
            if (destroyed || dying || !m_ActiveSelf)
            {
                return null;
            }
            if (name == objectName)
            {
                return this;
            }
            foreach (Transform child in m_Transform.children)
            {
                GameObject found = child.gameObject.FindActive(objectName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Adds a component; when the object is active in the world it gets Awake and OnEnable at once, Start before its next Update.
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent: " + componentType + " is not a component type");
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: " + name + " already has a Transform");
                return m_Transform;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (component is Behaviour behaviour)
            {
                EngineLoop.Refresh(behaviour);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            components.Add(component);
            if (!isAsset && component is Behaviour behaviour)
            {
                EngineLoop.behaviours.Add(behaviour);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            return list.ToArray();
        }

        // Depth first, this object first; inactive objects (and their children) only when includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)FindInChildren(typeof(T), includeInactive);
        }

        private Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInTree)
            {
                return null;
            }
            Component found = GetComponent(type);
            if (!(found is null))
            {
                return found;
            }
            foreach (Transform child in m_Transform.children)
            {
                found = child.gameObject.FindInChildren(type, includeInactive);
                if (!(found is null))
                {
                    return found;
                }
            }
            return null;
        }
    }
}
