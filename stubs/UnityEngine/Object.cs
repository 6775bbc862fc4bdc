// Stand-in for the Unity engine: Object (naming, Instantiate, Destroy, fake null for destroyed objects).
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
        [NonSerialized] static int nextId;
        [NonSerialized] readonly int id = ++nextId;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        internal virtual bool Alive => !destroyed;

        public static implicit operator bool(Object o) => o is not null && o.Alive;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive;
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Cloner.Clone(original, parent, false, position, rotation);

        public static void Destroy(Object o) => Destroy(o, 0);
        public static void Destroy(Object o, float t)
        {
            if (!o) return;
            Engine.pendingDestroy.Add((o, Time.time + t));
        }
        public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type t) => Engine.LiveObjects(t).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.LiveObjects(typeof(T)).Cast<T>().ToArray();
    }

    /// <summary>
    /// Unity exposes fileName, menuName and order as properties, but here they are public fields,
    /// so code that reflects over properties finds none of them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t)
        {
            var so = (ScriptableObject)Activator.CreateInstance(t, true);
            Engine.CallMagic(so, "Awake");
            Engine.CallMagic(so, "OnEnable");
            return so;
        }
    }

    /// Deep copies for Instantiate: GameObject hierarchies with their components, and other objects.
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (original is Material mat) return new Material(mat) { name = mat.name + "(Clone)" };
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(), typeof(Object));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(srcGo, map);
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, typeof(Object));
            root.name = srcGo.name + "(Clone)";
            root.fillDepth = 0;
            var t = root.transform;
            if (parent != null) t.SetParent(parent, worldStays, false);
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            Engine.AddToScene(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false);
            map[src] = go;
            go.activeSelf0 = src.activeSelf;
            go.layer = src.layer; go.tag = src.tag; go.placeholder = src.placeholder; go.fillDepth = src.fillDepth;
            src.transform.CopyTo(go.transform);
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || !c) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform)
                CopyTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type stopAt, int depth = 0)
        {
            for (var t = from.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (Copy(f.GetValue(from), map, depth, out var v)) f.SetValue(to, v);
                }
        }

        static bool Copy(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            var t = v.GetType();
            if (t.IsValueType || v is string) return true;
            if (depth > 8 || v is Delegate) return false;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (Copy(a.GetValue(i), map, depth + 1, out var e)) na.SetValue(e, i);
                result = na; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(Copy(x, map, depth + 1, out var e) ? e : null);
                result = nl; return true;
            }
            if (t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)) return false;
            var n = Activator.CreateInstance(t, true);
            CopyFields(v, n, map, typeof(object), depth + 1);
            result = n; return true;
        }
    }
}
