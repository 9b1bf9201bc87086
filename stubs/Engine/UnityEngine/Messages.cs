// Stand-in for the engine's message dispatch: lifecycle methods found by name reflection (engine-internal).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            cache[(type, name)] = found;
            return found;
        }

        internal static void Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m != null)
            {
                Call(c, m, arg);
            }
        }

        internal static void Call(object target, MethodInfo m, object arg)
        {
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
