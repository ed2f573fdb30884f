// Stands in for the Unity engine: Instantiate's copy. A GameObject is copied with its children and components;
// the components' serialized fields (every field of an engine component) are copied deeply, and references to
// objects inside the copied hierarchy point at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceObject = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null)
            {
                sourceObject = sourceComponent.gameObject;
            }
            if (sourceObject == null)
            {
                Dictionary<object, object> assetMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                assetMap[original] = copy;
                CopyFields(original, copy, assetMap);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(sourceObject, map, pairs);
            clone.name = sourceObject.name + "(Clone)";
            clone.activeSelfValue = false;
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }

            // A root object where the original stands in the world, or at the position given.
            Transform t = clone.transform;
            t.localPosition = position.HasValue ? position.Value : sourceObject.transform.position;
            t.localRotation = rotation.HasValue ? rotation.Value : sourceObject.transform.rotation;

            // The copy wakes as a whole, once every field is in place.
            clone.SetActive(sourceObject.activeSelfValue);
            return sourceComponent != null ? (Object)map[sourceComponent] : clone;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name, true);
            go.activeSelfValue = source.activeSelfValue;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                FrameDriver.Attach(go, copy);
                map[c] = copy;
                Transform ct = c as Transform;
                if (ct != null)
                {
                    ((Transform)copy).CopyLocalFrom(ct);
                }
                else
                {
                    Behaviour b = c as Behaviour;
                    if (b != null)
                    {
                        ((Behaviour)copy).enabledValue = b.enabledValue;
                    }
                    pairs.Add(new KeyValuePair<Component, Component>(c, copy));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed || child.gameObject.destroyed)
                {
                    continue;
                }
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                Transform ct = childCopy.transform;
                ct.parentValue = go.transform;
                go.transform.children.Add(ct);
            }
            return go;
        }

        private static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();

        // Fields of a game class: the serialized ones. Fields of an engine class: all of them (the engine's own state).
        private static FieldInfo[] CopiedFields(Type type)
        {
            FieldInfo[] fields;
            if (!fieldsByType.TryGetValue(type, out fields))
            {
                List<FieldInfo> found = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (!f.IsStatic && !f.IsLiteral && (engine || (!f.IsInitOnly && SerializedReferences.IsSerialized(f))))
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

        private static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            ISerializationCallbackReceiver receiver = source as ISerializationCallbackReceiver;
            if (receiver != null)
            {
                receiver.OnBeforeSerialize();
            }
            foreach (FieldInfo f in CopiedFields(source.GetType()))
            {
                object value;
                if (CopyValue(f.GetValue(source), map, out value))
                {
                    f.SetValue(copy, value);
                }
            }
            ISerializationCallbackReceiver copyReceiver = copy as ISerializationCallbackReceiver;
            if (copyReceiver != null)
            {
                copyReceiver.OnAfterDeserialize();
            }
        }

        // False when the value is of a kind the copy does not carry (the copy keeps what its constructor gave it).
        private static bool CopyValue(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            // A null field stays null in the copy here, while Unity's serializer gives a null
            // field of a serializable class a fresh instance and a null array or list an empty
            // one.
            if (value == null)
            {
                return true;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return true;
            }
            if (value is Object)
            {
                object mapped;
                if (map.TryGetValue(value, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (value is Delegate)
            {
                return false;
            }
            if (type.IsValueType)
            {
                return true;
            }
            // The map makes each array, list or class instance copied only once, so shared and
            // circular references stay shared in the copy; Unity writes plain serializable classes
            // inline, so instances that were shared come back as separate copies.
            object done;
            if (map.TryGetValue(value, out done))
            {
                result = done;
                return true;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Type elementType = type.GetElementType();
                Array copy = Array.CreateInstance(elementType, source.Length);
                map[value] = copy;
                for (int i = 0; i < source.Length; i++)
                {
                    object element;
                    if (CopyValue(source.GetValue(i), map, out element))
                    {
                        copy.SetValue(element, i);
                    }
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in source)
                {
                    object element;
                    if (!CopyValue(item, map, out element))
                    {
                        return false;
                    }
                    copy.Add(element);
                }
                result = copy;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                map[value] = copy;
                CopyFields(value, copy, map);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
