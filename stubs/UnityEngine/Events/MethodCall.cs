// Stand-in for Unity's calls of a method by name from serialized data (animation events, a Button's persistent onClick):
// finds the method on the MonoBehaviours of an object, or of its nearest ancestor that has it, and calls it.
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    internal static class MethodCall
    {
        // Calls `call`, written `Method` or `Method(argument)` (any access level; no parameter, or one string/int/float/bool
        // parameter that gets the argument), on every MonoBehaviour of the first object, from `from` up through its parents,
        // that has such a method.
        public static void Send(GameObject from, string call)
        {
            int open = call.IndexOf('(');
            string method = open < 0 ? call : call.Substring(0, open).Trim();
            string argument = open < 0 ? null : call.Substring(open + 1).TrimEnd(')');
            Transform current = from.transform;
            while (current != null)
            {
                bool found = false;
                foreach (MonoBehaviour behaviour in current.gameObject.GetComponents<MonoBehaviour>())
                {
                    MethodInfo info = Find(behaviour.GetType(), method);
                    if (info == null)
                    {
                        continue;
                    }
                    found = true;
                    ParameterInfo[] parameters = info.GetParameters();
                    object[] args = parameters.Length == 0 ? null : new[] { Convert(argument, parameters[0].ParameterType) };
                    try
                    {
                        info.Invoke(behaviour, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
                if (found)
                {
                    return;
                }
                current = current.parent;
            }
            Debug.LogWarning("No receiver for '" + method + "' on " + from.name + " or its parents");
        }

        private static MethodInfo Find(Type type, string method)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo info in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (info.Name != method)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = info.GetParameters();
                    if (parameters.Length == 0)
                    {
                        return info;
                    }
                    if (parameters.Length == 1)
                    {
                        Type p = parameters[0].ParameterType;
                        if (p == typeof(string) || p == typeof(int) || p == typeof(float) || p == typeof(bool))
                        {
                            return info;
                        }
                    }
                }
            }
            return null;
        }

        private static object Convert(string argument, Type type)
        {
            if (type == typeof(string))
            {
                return argument ?? "";
            }
            if (string.IsNullOrEmpty(argument))
            {
                return Activator.CreateInstance(type);
            }
            if (type == typeof(int))
            {
                return int.Parse(argument, CultureInfo.InvariantCulture);
            }
            if (type == typeof(float))
            {
                return float.Parse(argument, CultureInfo.InvariantCulture);
            }
            return bool.Parse(argument);
        }
    }
}
