// Stand-in of the Unity engine (not Unity itself): Instantiate's copy of an object with its children and components.
// Scripts keep their serialized fields (public or [SerializeField]); the engine's own components keep all their state.
// A reference to an object inside the original points at its copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static GameObject Root(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

        internal static Object Clone(Object original)
        {
            GameObject src = Root(original);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from == null) continue;
                CopyFields(from, pair.Value, map, from.GetType().Namespace == "UnityEngine" || from.GetType().Namespace == "UnityEngine.UI");
            }
            copy.transform.localPosition = src.transform.position;
            copy.transform.localRotation = src.transform.rotation;
            Host.WakeUp(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, bool all)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Host.Flags | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "go" || f.Name == "parentT" || f.Name == "children" || f.Name == "awoken" || f.Name == "started" || f.IsInitOnly) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!all && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!all && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays and lists are accepted at any nesting depth here, so a field such as int[][]
            // or List<List<int>> is copied to the clone, while Unity's serializer skips jagged
            // arrays and nested containers and leaves such a field as the new object's constructor
            // set it.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            if (t.Namespace == "UnityEngine" && t.IsValueType) return v;
            Array a = v as Array;
            if (a != null)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                return na;
            }
            IList l = v as IList;
            if (l != null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object o in l) nl.Add(Copy(o, map));
                return nl;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || v is Delegate) return v;
            object n = t.IsValueType ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, map, false);
            return n;
        }
    }
}
