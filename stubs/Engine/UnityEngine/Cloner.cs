// Stand-in for the engine's Instantiate: deep hierarchy clone with serialized-field copy and reference remapping (engine-internal).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly engineAssembly = typeof(Object).Assembly;

        internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CopyTree(source, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, map, 0);
            }
            root.name = source.name + "(Clone)";
            Transform rt = root.transform;
            // When a parent is given, the placed position and rotation are ignored and the copy
            // keeps its local transform; Unity's Instantiate with position, rotation and parent
            // puts the clone at that world position and rotation.
            if (parent != null)
            {
                rt.parentTransform = parent;
                parent.children.Add(rt);
            }
            else
            {
                rt.localPosition = placed ? position : source.transform.position;
                if (placed)
                {
                    rt.rotation = rotation;
                }
            }
            Runtime.WakeTree(root);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                Runtime.Attach(copy, clone);
                map[c] = clone;
                pairs.Add((c, clone));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static bool IsBookkeeping(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && !IsBookkeeping(t); t = t.BaseType)
            {
                bool engine = t.Assembly == engineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    if (TryConvert(f.GetValue(from), f.FieldType, map, depth, out object value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        private static bool TryConvert(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (typeof(Delegate).IsAssignableFrom(type) || type == typeof(object) || type.IsInterface || type.IsPointer)
            {
                return false;
            }
            // A null field stays null; Unity's serializer gives a null field of a [Serializable]
            // class type a new instance in the clone.
            if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType)
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (map.TryGetValue((Object)value, out Object mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                var source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    if (!TryConvert(source.GetValue(i), type.GetElementType(), map, depth, out object item))
                    {
                        return false;
                    }
                    array.SetValue(item, i);
                }
                result = array;
                return true;
            }
            // Lists and arrays whose elements are themselves lists or arrays are copied too,
            // unlike Unity, which does not serialize nested collections.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    if (!TryConvert(item, element, map, depth, out object converted))
                    {
                        return false;
                    }
                    list.Add(converted);
                }
                result = list;
                return true;
            }
            // Serializable classes are copied down to depth 8; Unity's serializer goes to depth 10
            // before stopping.
            if (type.IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && depth < 8)
            {
                Type actual = value.GetType();
                object copy = actual.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(actual, true)
                    : RuntimeHelpers.GetUninitializedObject(actual);
                CopyFields(value, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
