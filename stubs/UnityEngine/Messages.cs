// Stands in for the Unity engine: finds script messages (Awake, Update, OnEnable ...) by name on the script's class,
// private ones too, cached per type; an exception thrown by a message is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // Methods with this name on the type and its base classes, the most derived first.
        private static MethodInfo[] Methods(Type type, string name)
        {
            lock (cache)
            {
                Dictionary<string, MethodInfo[]> byName;
                if (!cache.TryGetValue(type, out byName))
                {
                    byName = new Dictionary<string, MethodInfo[]>();
                    cache[type] = byName;
                }
                MethodInfo[] methods;
                if (!byName.TryGetValue(name, out methods))
                {
                    List<MethodInfo> found = new List<MethodInfo>();
                    for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(Flags))
                        {
                            if (m.Name == name && !m.IsGenericMethodDefinition)
                            {
                                found.Add(m);
                            }
                        }
                    }
                    methods = found.ToArray();
                    byName[name] = methods;
                }
                return methods;
            }
        }

        private static MethodInfo Find(Type type, string name, object value, bool withValue)
        {
            MethodInfo noParameters = null;
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] parameters = m.GetParameters();
                if (withValue && parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value)))
                {
                    return m;
                }
                if (parameters.Length == 0 && noParameters == null)
                {
                    noParameters = m;
                }
            }
            return noParameters;
        }

        internal static bool Has(Type type, string name)
        {
            return Find(type, name, null, false) != null;
        }

        // Calls a message without arguments; a message written as a coroutine (returning IEnumerator) is started as one.
        internal static bool Call(MonoBehaviour target, string name)
        {
            return Send(target, name, null, false);
        }

        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            return Send(target, name, value, true);
        }

        private static bool Send(MonoBehaviour target, string name, object value, bool withValue)
        {
            MethodInfo method = Find(target.GetType(), name, value, withValue);
            if (method == null)
            {
                return false;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            object result = Invoke(target, method, args);
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                target.StartCoroutine(routine);
            }
            return true;
        }

        // StartCoroutine(methodName, value): the routine the named method returns.
        internal static IEnumerator CallForRoutine(MonoBehaviour target, string name, object value)
        {
            MethodInfo method = Find(target.GetType(), name, value, value != null);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            return Invoke(target, method, args) as IEnumerator;
        }

        private static object Invoke(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return null;
        }
    }
}
