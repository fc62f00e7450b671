// Stand-in for Unity's engine (UnityEngine): Instantiate's copy of an object with its children and
// components. References inside the copied hierarchy point at the copies; serializable plain
// classes are copied, as Unity's serializer copies them; assets stay shared.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity's Instantiate also copies other objects, such as materials; this stub throws
            // for anything but a game object or component.
            if (ReferenceEquals(source, null)) throw new ArgumentException("Instantiate copies game objects and components only");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            Engine.suspendAwake++;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, null, map, pairs);
                copy.name = source.name + "(Clone)";
                copy.transform.position = position ?? source.transform.position;
                copy.transform.rotation = rotation ?? source.transform.rotation;
                foreach (var (from, to) in pairs)
                {
                    // All fields, private ones too, are copied unless marked NonSerialized; Unity
                    // copies only serialized fields, so a private field without SerializeField
                    // would start at its default on Unity's copy but keeps its value here.
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(Fields))
                            if (!f.IsNotSerialized) f.SetValue(to, Remap(f.GetValue(from), map));
                    to.OnCloned();
                }
            }
            finally
            {
                Engine.suspendAwake--;
            }
            if (copy.activeInHierarchy) Engine.Activated(copy);
            return (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var made = (Component)Activator.CreateInstance(c.GetType());
                made.owner = copy;
                copy.components.Add(made);
                map[c] = made;
                pairs.Add((c, made));
            }
            foreach (Transform child in source.transform.children)
                CopyHierarchy(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out object mapped) ? mapped : value;
            Type type = value.GetType();
            if (value is Array array)
            {
                Type element = type.GetElementType();
                if (!typeof(Object).IsAssignableFrom(element) && !IsSerializableClass(element)) return value;
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            // A List<T> field is returned as is, so the original and the copy share one list;
            // Unity's serializer gives the copy its own list.
            if (!IsSerializableClass(type)) return value;
            if (map.TryGetValue(value, out object done)) return done;
            object clone = RuntimeHelpers.GetUninitializedObject(type);
            map[value] = clone;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    f.SetValue(clone, Remap(f.GetValue(value), map));
            return clone;
        }
    }
}
