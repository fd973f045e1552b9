// Stand-in for Unity's scene and prefab files: builds object trees from the plain layout text (one object a line, two spaces
// of indent per level: `name: Component Component ...`; `key = value` lines one level under an object set values), then links
// serialized Object fields by object name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class LayoutLoader
    {
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        private sealed class ValueLine
        {
            public GameObject target;
            public string key;
            public string value;
            public int line;
        }

        internal static void ClearCache()
        {
            typeCache.Clear();
        }

        // Builds the file's objects (a prefab asset when `asset`) and returns its roots. Nothing is woken here.
        internal static List<GameObject> Build(string file, bool asset)
        {
            List<GameObject> rootsBuilt = new List<GameObject>();
            List<GameObject> built = new List<GameObject>();
            List<ValueLine> values = new List<ValueLine>();
            List<GameObject> stack = new List<GameObject>();
            string[] lines = File.ReadAllLines(file);
            try
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    string raw = lines[i].TrimEnd();
                    string text = raw.TrimStart(' ');
                    if (text.Length == 0 || text.StartsWith("#"))
                    {
                        continue;
                    }
                    int indent = raw.Length - text.Length;
                    string where = Path.GetFileName(file) + ":" + (i + 1);
                    if (text.StartsWith("\t") || indent % 2 != 0)
                    {
                        Debug.LogError("layout " + where + ": indent with two spaces per level");
                        continue;
                    }
                    int depth = indent / 2;
                    int equals = text.IndexOf('=');
                    int colon = text.IndexOf(':');
                    if (equals > 0 && (colon < 0 || equals < colon))
                    {
                        if (depth < 1 || depth - 1 >= stack.Count)
                        {
                            Debug.LogError("layout " + where + ": a value line must be one level under an object");
                            continue;
                        }
                        values.Add(new ValueLine { target = stack[depth - 1], key = text.Substring(0, equals).Trim(), value = text.Substring(equals + 1).Trim(), line = i + 1 });
                        continue;
                    }
                    if (colon <= 0)
                    {
                        Debug.LogError("layout " + where + ": expected `name: Components` or `key = value`");
                        continue;
                    }
                    if (depth > stack.Count)
                    {
                        Debug.LogError("layout " + where + ": indented too deep");
                        continue;
                    }
                    GameObject parent = depth > 0 ? stack[depth - 1] : null;
                    string[] componentNames = text.Substring(colon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    bool rect = !(parent is null) && parent.transform is RectTransform;
                    foreach (string componentName in componentNames)
                    {
                        rect |= componentName == "RectTransform" || componentName == "Canvas";
                    }
                    GameObject go = new GameObject(text.Substring(0, colon).Trim(), rect, asset);
                    go.building = true;
                    built.Add(go);
                    if (parent is null)
                    {
                        rootsBuilt.Add(go);
                    }
                    else
                    {
                        go.transform.SetParentRaw(parent.transform);
                    }
                    foreach (string componentName in componentNames)
                    {
                        if (componentName == "Transform" || componentName == "RectTransform")
                        {
                            continue;
                        }
                        // A name that resolves to no component type is logged and dropped, so the
                        // object is built without it. Unity instead keeps a missing-script entry
                        // on the object and warns when the scene loads.
                        Type type = ResolveComponentType(componentName);
                        if (type == null)
                        {
                            Debug.LogError("layout " + where + ": no component type named " + componentName);
                            continue;
                        }
                        go.Attach((Component)Activator.CreateInstance(type, true));
                    }
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                }
                foreach (ValueLine v in values)
                {
                    SetValue(v, Path.GetFileName(file) + ":" + v.line);
                }
                foreach (GameObject go in built)
                {
                    foreach (Component c in go.components)
                    {
                        LinkFields(c);
                    }
                }
            }
            finally
            {
                foreach (GameObject go in built)
                {
                    go.building = false;
                }
            }
            return rootsBuilt;
        }

        // By simple name: the game's assembly (global namespace first), then the stand-ins (UnityEngine first).
        private static Type ResolveComponentType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found))
            {
                return found;
            }
            if (EngineLoop.GameAssembly != null)
            {
                found = Pick(Types(EngineLoop.GameAssembly), name, t => string.IsNullOrEmpty(t.Namespace) ? 0 : 1);
            }
            if (found == null)
            {
                found = Pick(Types(typeof(Object).Assembly), name, t => t.Namespace == "UnityEngine" ? 0 : (t.Namespace != null && t.Namespace.StartsWith("UnityEngine.") ? 1 : 2));
            }
            typeCache[name] = found;
            return found;
        }

        private static Type Pick(Type[] types, string name, Func<Type, int> rank)
        {
            Type best = null;
            int bestRank = int.MaxValue;
            foreach (Type t in types)
            {
                if (t.Name == name && !t.IsAbstract && !t.ContainsGenericParameters && typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t))
                {
                    int r = rank(t);
                    if (r < bestRank)
                    {
                        best = t;
                        bestRank = r;
                    }
                }
            }
            return best;
        }

        internal static Type[] Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, t => t != null);
            }
        }

        // name / tag / layer / active go to the GameObject; any other key to the first component with a field (public or
        // [SerializeField]) or a property with a setter of that name.
        private static void SetValue(ValueLine v, string where)
        {
            GameObject go = v.target;
            try
            {
                switch (v.key)
                {
                    case "name":
                        go.name = v.value;
                        return;
                    case "tag":
                        go.tag = v.value;
                        return;
                    case "active":
                        go.SetActiveRaw(bool.Parse(v.value));
                        return;
                    case "layer":
                        int layer;
                        if (!int.TryParse(v.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out layer))
                        {
                            layer = LayerMask.NameToLayer(v.value);
                            if (layer < 0)
                            {
                                Debug.LogError("layout " + where + ": no layer named " + v.value);
                                return;
                            }
                        }
                        go.layer = layer;
                        return;
                }
                foreach (Component c in go.components)
                {
                    for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                    {
                        FieldInfo field = t.GetField(v.key, EngineLoop.AnyInstance);
                        if (field != null && Cloner.IsSerialized(field))
                        {
                            field.SetValue(c, Parse(field.FieldType, v.value));
                            return;
                        }
                        PropertyInfo property = t.GetProperty(v.key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                        if (property != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                        {
                            property.SetValue(c, Parse(property.PropertyType, v.value));
                            return;
                        }
                    }
                }
                Debug.LogError("layout " + where + ": no component of " + go.name + " has a settable " + v.key);
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Debug.LogError("layout " + where + ": cannot set " + v.key + " = " + v.value + ": " + e.Message);
            }
        }

        // Text to a value of the member's type: string (as written), bool, numbers, enum names, "x,y[,z]" vectors, "r,g,b[,a]"
        // colours, "@Path" for an asset or prefab loaded through Resources, and arrays/lists of those (comma separated;
        // vectors and colours separated by ';').
        private static object Parse(Type type, string text)
        {
            if (type == typeof(string))
            {
                return text;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                char separator = element == typeof(Vector2) || element == typeof(Vector3) || element == typeof(Color) ? ';' : ',';
                List<object> items = new List<object>();
                foreach (string part in text.Split(separator))
                {
                    if (part.Trim().Length > 0)
                    {
                        items.Add(Parse(element, part.Trim()));
                    }
                }
                return MakeCollection(type, element, items);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (!text.StartsWith("@"))
                {
                    throw new FormatException("an Object field takes @Path/Of/Asset");
                }
                // An Object value is found by a Resources path written after "@", where a Unity
                // scene points at an asset by its GUID.
                Object asset = Resources.Load(text.Substring(1).Trim(), type);
                if (asset is null)
                {
                    throw new FileNotFoundException("Resources has nothing at " + text.Substring(1).Trim() + " for " + type.Name);
                }
                return asset;
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(Vector2))
            {
                float[] f = Floats(text, 2);
                return new Vector2(f[0], f[1]);
            }
            if (type == typeof(Vector3))
            {
                float[] f = Floats(text, 2);
                return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
            }
            if (type == typeof(Color))
            {
                float[] f = Floats(text, 3);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static float[] Floats(string text, int least)
        {
            string[] parts = text.Split(',');
            if (parts.Length < least)
            {
                throw new FormatException("expected at least " + least + " comma-separated numbers");
            }
            float[] result = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            }
            return result;
        }

        // Every serialized field holding a GameObject, a component, or a list/array of them, that is still empty, takes the
        // nearest object of the component's own subtree (breadth first, its own object first) named like the field; a list takes
        // `field[0]`, `field[1]` ... For the game's own types, serialized strings, arrays and lists left null become "" and empty
        // (as Unity's deserialization leaves them).
        private static void LinkFields(Component c)
        {
            foreach (FieldInfo field in Cloner.OwnFields(c))
            {
                if (!Cloner.IsSerialized(field))
                {
                    continue;
                }
                bool standIn = Cloner.IsStandIn(field);
                Type type = field.FieldType;
                object current = field.GetValue(c);
                if (IsLinkable(type))
                {
                    if (Object.IsAlive(current as Object))
                    {
                        continue;
                    }
                    // An empty reference field takes the nearest object named like the field
                    // within the component's own subtree, so it never points at a parent, a
                    // sibling or another root. In Unity a serialized reference can name any object
                    // of the scene.
                    field.SetValue(c, FindNamed(c.gameObject, field.Name, type));
                    continue;
                }
                Type element = ElementType(type);
                if (element != null)
                {
                    if (IsLinkable(element) && (current == null || ((ICollection)current).Count == 0))
                    {
                        List<object> items = new List<object>();
                        // Indices are tried from 0, and the first gap ends the list. With objects
                        // items[0], items[1] and items[3], the list holds two. A list saved by
                        // Unity keeps every element, null slots included.
                        for (int i = 0; ; i++)
                        {
                            object item = FindNamed(c.gameObject, field.Name + "[" + i + "]", element);
                            if (item == null)
                            {
                                break;
                            }
                            items.Add(item);
                        }
                        if (items.Count > 0 || current == null)
                        {
                            field.SetValue(c, MakeCollection(type, element, items));
                        }
                        continue;
                    }
                    if (current == null && !standIn)
                    {
                        field.SetValue(c, MakeCollection(type, element, new List<object>()));
                    }
                    continue;
                }
                if (current == null && !standIn && type == typeof(string))
                {
                    field.SetValue(c, "");
                }
            }
        }

        private static bool IsLinkable(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        }

        // The element type of a list or a one-dimensional array; null for any other type.
        internal static Type ElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        internal static object MakeCollection(Type type, Type element, List<object> items)
        {
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }

        // Breadth first from `start`: the first object named `name` that is (a GameObject field) or has (a component field) the type.
        private static Object FindNamed(GameObject start, string name, Type type)
        {
            Queue<Transform> queue = new Queue<Transform>();
            queue.Enqueue(start.transform);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.gameObject.name == name)
                {
                    if (type == typeof(GameObject))
                    {
                        return t.gameObject;
                    }
                    Component component = t.gameObject.GetComponent(type);
                    if (!(component is null))
                    {
                        return component;
                    }
                }
                foreach (Transform child in t.children)
                {
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
