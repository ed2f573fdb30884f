// Stands in for the Unity engine: what a scene or prefab gives a newly added component. A serialized field
// (public or [SerializeField], not static, not [NonSerialized]) left null that holds a GameObject or an engine
// component gets a blank object named after the field, under the component's object; arrays and lists start empty.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedReferences
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Engine component types being filled right now, so that a type holding its own kind does not recurse.
        private static readonly HashSet<Type> filling = new HashSet<Type>();

        private static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();

        // The serialized fields of a component type, its base classes' private ones too.
        private static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (!fieldsByType.TryGetValue(type, out fields))
            {
                List<FieldInfo> found = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (IsSerialized(f))
                        {
                            found.Add(f);
                        }
                    }
                }
                fields = found.ToArray();
                fieldsByType[type] = fields;
            }
            return fields;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static bool IsEngineComponent(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Component).Assembly && !type.IsAbstract;
        }

        internal static void Fill(Component c)
        {
            Type ownType = c.GetType();
            bool engine = ownType.Assembly == typeof(Component).Assembly;
            if (engine && !filling.Add(ownType))
            {
                return;
            }
            try
            {
                foreach (FieldInfo f in SerializedFields(ownType))
                {
                    if (f.GetValue(c) != null)
                    {
                        continue;
                    }
                    Type type = f.FieldType;
                    if (type == typeof(GameObject))
                    {
                        f.SetValue(c, Blank(c, f.Name).gameObject);
                    }
                    else if (IsEngineComponent(type) && !filling.Contains(type))
                    {
                        Transform blank = Blank(c, f.Name);
                        f.SetValue(c, type == typeof(Transform) ? blank : blank.gameObject.AddComponent(type));
                    }
                    else
                    {
                        f.SetValue(c, Empty(type));
                    }
                }
            }
            finally
            {
                if (engine)
                {
                    filling.Remove(ownType);
                }
            }
        }

        // What the serializer gives a plain field: an empty one-dimensional array or list, or a new
        // [Serializable] class instance with its own fields given the same way (not past a few levels).
        // Multi-dimensional arrays, like any other type, are not serialized and stay null.
        private static object Empty(Type type, int depth = 0)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (depth > 3 || !type.IsClass || type.IsAbstract || type == typeof(string) || !type.IsSerializable
                || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
            {
                return null;
            }
            object value = type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (IsSerialized(f) && f.GetValue(value) == null && f.FieldType != type)
                {
                    f.SetValue(value, Empty(f.FieldType, depth + 1));
                }
            }
            return value;
        }

        private static Transform Blank(Component owner, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go.transform;
        }
    }
}
