// Stand-in for the engine's Object (Unity): identity, "destroyed equals null", Destroy at the end of the frame,
// Instantiate that clones a hierarchy the way the engine's serializer does, FindObjectOfType.
// Written from the game's calls; not the engine's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;
        [NonSerialized] readonly int instanceId = ++lastId;
        static int lastId;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Uses the short type name, so a GameObject named Cube prints as "Cube (GameObject)",
        /// where Unity prints the full name, "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return instanceId; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Engine.destroyQueue.Add((obj, Time.time + t));
            }
        }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T g)
                {
                    found.Add(g);
                }
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Instantiate(original, null, false);
            Transform t = clone as Transform ?? (clone as GameObject)?.transform ?? (clone as Component).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // A null original fails here with a NullReferenceException, where Unity throws an
            // ArgumentException.
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject clone;
            Engine.suspended++;
            try
            {
                clone = CloneTree(source, map, pairs);
                foreach (var (from, to) in pairs)
                {
                    CopyFields(from, to, map);
                }
                clone.name = source.name + "(Clone)";
                Vector3 world = source.transform.position;
                clone.transform.SetParentSilently(parent);
                if (worldPositionStays)
                {
                    clone.transform.position = world;
                }
            }
            finally
            {
                Engine.suspended--;
            }
            if (clone.activeInHierarchy)
            {
                clone.Activate();
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var clone = new GameObject(source.name);
            clone.activeSelf = source.activeSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            foreach (Component c in source.components)
            {
                Component copy = c is Transform ? clone.ReplaceTransform(c.GetType()) : clone.AddComponent(c.GetType());
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map, pairs).transform.SetParentSilently(clone.transform);
            }
            return clone;
        }

        static readonly Assembly stubsAssembly = typeof(Object).Assembly;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (t.Assembly == stubsAssembly || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>The engine's serializer leaves no serialized class, list or array null.</summary>
        internal static void FillSerializedNulls(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type type = f.FieldType;
                if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(type) || type == typeof(string) || type.IsValueType || !IsSerializable(type))
                {
                    continue;
                }
                if (type.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.GetConstructor(Type.EmptyTypes) != null && !type.IsAbstract)
                {
                    f.SetValue(target, Activator.CreateInstance(type));
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                if (IsSerializable(f.FieldType))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// Arrays and lists are judged by their element type alone, so nested arrays, lists of
        /// lists and multidimensional arrays count as serializable and Instantiate copies them,
        /// while Unity's serializer skips such fields.
        /// </summary>
        static bool IsSerializable(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && !type.IsGenericType) || type.IsSerializable || type.Assembly == stubsAssembly;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Object || value is Delegate)
            {
                return value is Object ? value : null;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                map[value] = copy;
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (!IsSerializable(value.GetType()))
            {
                return value;
            }
            object plain = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
            map[value] = plain;
            CopyFields(value, plain, map);
            return plain;
        }
    }
}
