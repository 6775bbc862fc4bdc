// Stand-in for the Unity engine: Resources (text/JSON assets from the Resources folder) and placeholder objects for prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml" };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type t)
        {
            var key = t.FullName + ":" + path;
            if (cache.TryGetValue(key, out var hit) && hit) return hit;
            return cache[key] = Create(path, t);
        }

        /// <summary>
        /// Done at once and unloads nothing in this stub, unlike Unity, which frees assets that are
        /// no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        static string FindFile(string path)
            => textExtensions.Select(e => Path.Combine(Engine.ResourcesPath, path + e)).FirstOrDefault(File.Exists);

        /// <summary>
        /// A missing asset is not always null here: GameObject, Object and component loads give a
        /// placeholder prefab, and other non-text, non-ScriptableObject types a blank instance.
        /// Unity's Resources.Load returns null when nothing is found at the path.
        /// </summary>
        static Object Create(string path, Type t)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string file = FindFile(path);
            if (t == typeof(TextAsset) || t == typeof(Object) && file != null)
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                // ScriptableObjects are read from a .json file under the resources path, and their
                // null fields are then filled with blanks. Unity loads its own serialized asset
                // files and fills nothing.
                if (file == null || !File.Exists(Path.Combine(Engine.ResourcesPath, path + ".json"))) return null;
                var so = ScriptableObject.CreateInstance(t);
                so.name = name;
                JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(Engine.ResourcesPath, path + ".json")), so, UnityJson.Settings);
                Placeholders.Fill(so, 1, null);
                return so;
            }
            if (t == typeof(GameObject) || t == typeof(Object) || typeof(Component).IsAssignableFrom(t))
            {
                var prefabKey = typeof(GameObject).FullName + ":" + path;
                if (!(cache.TryGetValue(prefabKey, out var p) && p)) cache[prefabKey] = p = Placeholders.Prefab(name);
                var go = (GameObject)p;
                return t == typeof(GameObject) || t == typeof(Object) ? go : go.GetComponent(t);
            }
            return Placeholders.Blank(t, name);
        }
    }

    /// Newtonsoft settings for Unity-style serialized data: fields only (public or [SerializeField]), no properties.
    static class UnityJson
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new ObjectRefConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                var l = new List<MemberInfo>();
                for (var bt = t; bt != null && bt != typeof(object) && bt != typeof(Object); bt = bt.BaseType)
                    l.AddRange(bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
                return l;
            }
            /// Like Unity's serializer, data classes are made without running a constructor when they have no parameterless one.
            protected override JsonObjectContract CreateObjectContract(Type t)
            {
                var c = base.CreateObjectContract(t);
                if (!t.IsAbstract && !t.IsValueType && t.GetConstructor(Type.EmptyTypes) == null)
                {
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(t);
                    c.OverrideCreator = null;
                    c.CreatorParameters.Clear();
                }
                return c;
            }
            protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms)
            {
                var p = base.CreateProperty(m, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        /// Engine-object fields in data are written as a Resources path (or null).
        class ObjectRefConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                if (r.TokenType == JsonToken.String) return Resources.Load((string)r.Value, t);
                r.Skip();
                return null;
            }
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s) => w.WriteValue(v is Object o && o ? o.name : null);
        }
    }

    /// Blank stand-ins for assets that don't ship: prefabs become placeholder objects (see the notes of the engine stand-in).
    static class Placeholders
    {
        const int MaxDepth = 6;
        static readonly Dictionary<string, Type> gameTypes = new Dictionary<string, Type>();
        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();

        static IEnumerable<Type> AllTypes() => AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic && !a.FullName.StartsWith("System") && !a.FullName.StartsWith("Microsoft") && !a.FullName.StartsWith("xunit"))
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } });

        static Type ComponentNamed(string name)
        {
            if (gameTypes.TryGetValue(name, out var t)) return t;
            t = AllTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
            return gameTypes[name] = t;
        }

        static Type Concrete(Type t)
        {
            if (!t.IsAbstract) return t;
            if (concrete.TryGetValue(t, out var c)) return c;
            c = AllTypes().FirstOrDefault(x => t.IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
            return concrete[t] = c;
        }

        internal static GameObject Prefab(string name)
        {
            var go = new GameObject(name, true, false) { placeholder = true };
            var t = ComponentNamed(name);
            if (t != null) go.AddComponent(t);
            Engine.PrefabMade?.Invoke(go);
            return go;
        }

        /// A blank child; fillDepth -1 means one asked for by Transform.Find (counted from 1 again).
        internal static Transform NewChild(Transform parent, string name, int fillDepth = -1)
        {
            var go = new GameObject(name, true, false) { placeholder = true, fillDepth = fillDepth < 0 ? 1 : fillDepth };
            go.transform.SetParentRaw(parent);
            if (parent.go.inScene) Engine.AddToScene(go);
            return go.transform;
        }

        internal static Object Blank(Type t, string name)
        {
            if (t == typeof(TextAsset)) return new TextAsset(new byte[0]) { name = name };
            if (t == typeof(Object) || !(Concrete(t) is Type c)) return null;
            var o = typeof(ScriptableObject).IsAssignableFrom(c) ? ScriptableObject.CreateInstance(c) : (Object)Activator.CreateInstance(c, true);
            o.name = name;
            return o;
        }

        /// Fills the null serialized fields of a game component (or settings object) with blank values.
        internal static void Fill(Component c) => Fill(c, c.go.fillDepth, c.transform);

        internal static void Fill(object target, int depth, Transform owner)
        {
            for (var t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(HideInInspector)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    object cur = f.GetValue(target);
                    if ((cur == null && typeof(System.Collections.IList).IsAssignableFrom(f.FieldType) || cur is System.Collections.IList { Count: 0 })
                        && Engine.PlaceholderListCounts.TryGetValue(t.Name + "." + f.Name, out int n))
                    {
                        // The host says how many entries the prefab's list holds (a list with no initial value too).
                        Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                        var items = Enumerable.Range(0, n).Select(i => Value(et, f.Name + i, depth, owner)).ToList();
                        if (f.FieldType.IsArray) { var a = Array.CreateInstance(et, n); for (int i = 0; i < n; i++) a.SetValue(items[i], i); f.SetValue(target, a); }
                        else { var list = (System.Collections.IList)(cur ?? Activator.CreateInstance(f.FieldType)); foreach (var item in items) list.Add(item); f.SetValue(target, list); }
                        continue;
                    }
                    if (cur == null && f.FieldType == typeof(GameObject) && Engine.PlaceholderLinks.TryGetValue(t.Name + "." + f.Name, out string other))
                    {
                        // The host says this object is the one of another field's component.
                        var of = t.GetField(other, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (of.GetValue(target) == null) of.SetValue(target, Value(of.FieldType, of.Name, depth, owner));
                        f.SetValue(target, ((Component)of.GetValue(target)).gameObject);
                        continue;
                    }
                    if (cur != null) continue;
                    var v = Value(f.FieldType, f.Name, depth, owner);
                    if (v != null) f.SetValue(target, v);
                }
        }

        static object Value(Type ft, string name, int depth, Transform owner)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (!typeof(Object).IsAssignableFrom(ft))
            {
                if (ft.IsClass && !ft.IsAbstract && ft.Assembly != typeof(object).Assembly && ft.IsDefined(typeof(SerializableAttribute), false) && depth < MaxDepth
                    && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    var o = Activator.CreateInstance(ft);
                    Fill(o, depth + 1, owner);
                    return o;
                }
                return null;
            }
            if (depth >= MaxDepth) return null;
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                // A field typed as a base class holds the subclass named like the field (mainLinePage: MainLinePage).
                var named = ComponentNamed(char.ToUpperInvariant(name[0]) + name.Substring(1));
                var ct = ft == typeof(GameObject) || ft == typeof(Transform) || ft == typeof(RectTransform) ? null
                    : named != null && ft.IsAssignableFrom(named) ? named : Concrete(ft);
                if (ct == null && ft != typeof(GameObject) && ft != typeof(Transform) && ft != typeof(RectTransform)) return null;
                var child = owner != null ? NewChild(owner, name, depth + 1) : new GameObject(name, true, false) { placeholder = true, fillDepth = depth + 1 }.transform;
                if (ft == typeof(GameObject)) return child.gameObject;
                if (ft == typeof(RectTransform)) return child.ToRect();
                if (ct == null) return child;
                var comp = child.gameObject.GetComponent(ct);
                return comp;
            }
            return Blank(ft, name);
        }
    }
}
