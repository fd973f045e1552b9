// Stand-in for the copying half of UnityEngine's Object.Instantiate: copies an object tree with its components and field values,
// pointing references inside the copied tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        // A GameObject: its copy; a component: the matching component on a copy of its GameObject; an asset: a copy of it.
        // With a parent, the copy goes under it keeping the original's local placement; without, it is a root at the original's
        // world position and rotation. The copy gets Awake/OnEnable at once when active, Start before its next Update.
        internal static Object Instantiate(Object original, Transform parent)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source is null && original is Component component)
            {
                source = component.gameObject;
            }
            if (source is null)
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> built = new List<GameObject>();
            GameObject copy;
            try
            {
                copy = CopyTree(source, map, built);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
                if (Object.IsAlive(parent))
                {
                    copy.transform.SetParentRaw(parent);
                }
                else
                {
                    copy.transform.localPosition = source.transform.position;
                    copy.transform.localRotation = source.transform.rotation;
                }
            }
            finally
            {
                foreach (GameObject go in built)
                {
                    go.building = false;
                }
            }
            EngineLoop.RefreshTree(copy);
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> built)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform, false);
            go.building = true;
            built.Add(go);
            go.SetActiveRaw(source.activeSelf);
            go.tag = source.tag;
            go.layer = source.layer;
            go.transform.CopyFrom(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, built);
                childCopy.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        // The game's types: their serialized fields (public or [SerializeField]); the stand-ins' own types: all their fields.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in OwnFields(from))
            {
                if (!IsStandIn(field) && !IsSerialized(field))
                {
                    continue;
                }
                object copied;
                if (TryCopy(field.GetValue(from), map, out copied))
                {
                    field.SetValue(to, copied);
                }
            }
        }

        // The instance fields the component's own classes declare, below MonoBehaviour/Behaviour/Component.
        internal static IEnumerable<FieldInfo> OwnFields(Component c)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(EngineLoop.AnyInstance))
                {
                    yield return field;
                }
            }
        }

        // Declared by a stand-in type (the stubs' own classes), not by the game.
        internal static bool IsStandIn(FieldInfo field)
        {
            return field.DeclaringType.Assembly == typeof(Object).Assembly;
        }

        // Public or [SerializeField], not static, not readonly, not [NonSerialized]: what Unity saves in a scene or prefab.
        internal static bool IsSerialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), true));
        }

        // Values and strings as they are; Objects re-pointed into the copy; arrays and lists into new containers; anything else
        // (events, delegates, dictionaries, other classes) is not copied.
        private static bool TryCopy(object value, Dictionary<Object, Object> map, out object copied)
        {
            copied = value;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Object)
            {
                copied = Map(value, map);
                return true;
            }
            Type element = LayoutLoader.ElementType(value.GetType());
            if (element == null)
            {
                return false;
            }
            List<object> items = new List<object>();
            foreach (object item in (IList)value)
            {
                items.Add(Map(item, map));
            }
            copied = LayoutLoader.MakeCollection(value.GetType(), element, items);
            return true;
        }

        private static object Map(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!(o is null) && map.TryGetValue(o, out mapped))
            {
                return mapped;
            }
            return value;
        }
    }
}
