// Stand-in for Unity's Instantiate: clones a hierarchy, copies serialized fields (public and not
// [NonSerialized], or [SerializeField]) and points references into the original at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var fi in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (fi.IsInitOnly || fi.IsLiteral) continue;
                    bool ser = (fi.IsPublic && !fi.IsDefined(typeof(NonSerializedAttribute), false)) || fi.IsDefined(typeof(SerializeField), true);
                    if (ser && Serializable(fi.FieldType)) list.Add(fi);
                }
            return fieldCache[type] = list.ToArray();
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.IsGenericType && !t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("System"));
        }

        /// <summary>
        /// What loading a scene or prefab gives: serialized fields that hold no value get an empty
        /// one (a string "", an empty array or list, a new [Serializable] object); object references stay null.
        /// </summary>
        internal static void FillDefaults(object target, int depth)
        {
            // Recursion stops once depth passes 6, so serialized objects nested deeper keep null
            // fields. Unity's serialization depth limit is 10.
            if (depth > 6) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(target);
                if (v == null && !typeof(Object).IsAssignableFrom(t))
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (!t.IsValueType) { try { v = Activator.CreateInstance(t, true); } catch (MissingMethodException) { continue; } }
                    f.SetValue(target, v);
                }
                if (v != null && !(v is Object) && !(v is string) && !t.IsPrimitive && !t.IsEnum && !t.IsArray && !(v is IList))
                {
                    FillDefaults(v, depth + 1);
                    if (t.IsValueType) f.SetValue(target, v);
                }
            }
        }

        internal static Object Clone(Object original, Transform parent)
        {
            var srcGo = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            if (parent != null)
            {
                root.transform.parentValue = parent;
                parent.children.Add(root.transform);
            }
            else root.transform.localPosition = srcGo.transform.position;
            if (root.activeInHierarchy) Player.Activated(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag;
            if (!src.activeSelf) go.SetActiveSilently(false);
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AddComponentInternal(copy);
                map[c] = copy;
            }
            var st = src.transform; var dt = go.transform;
            dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localRotation = st.localRotation;
            if (st is RectTransform sr && dt is RectTransform dr) { dr.stretch = sr.stretch; dr.sizeDelta = sr.sizeDelta; }
            foreach (var child in st.children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform.parentValue = dt;
                dt.children.Add(cg.transform);
            }
            return go;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            // Values nested more than 8 levels down become null in the copy. Unity's serialization
            // depth limit is 10.
            if (depth > 8) return null;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in list) nl.Add(CopyValue(item, map, depth + 1));
                return nl;
            }
            if (t.IsValueType && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy;
            try { copy = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
