// Stand-in for the Unity engine: GameObject and Component (activation, component lookup, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelf0 = true, inScene, dontDestroy, placeholder;
        [NonSerialized] internal int fillDepth; // placeholders: how many filling steps made this object
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, true) { }
        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)), true)
        {
            foreach (var t in types) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        internal GameObject(string name, bool rect, bool addToScene)
        {
            this.name = name;
            var t = rect ? new RectTransform() : new Transform();
            t.go = this;
            components.Add(t);
            if (addToScene) Engine.AddToScene(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelf0;
        public bool activeInHierarchy => activeSelf0 && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf0 == value) return;
            activeSelf0 = value;
            Engine.RefreshTree(this);
        }
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (t == typeof(RectTransform)) return transform.ToRect();
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            if (placeholder) Placeholders.Fill(c);
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// Unity's GetComponent never adds anything and returns null for a missing component,
        /// unlike the placeholder branch below.
        /// </summary>
        public Component GetComponent(Type t)
        {
            foreach (var c in components) if (t.IsInstanceOfType(c) && c.Alive) return c;
            // A placeholder is given a missing component, but not a second script of a kind it carries (sharing a game base class, such as two items).
            if (placeholder && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !components.Any(c => SameKind(c.GetType(), t))) return AddComponent(t);
            return null;
        }
        static bool SameKind(Type a, Type b)
        {
            for (var x = a.BaseType; x != null && x.Assembly != typeof(Object).Assembly; x = x.BaseType) if (x.IsAssignableFrom(b)) return true;
            return false;
        }
        public T[] GetComponents<T>() => components.Where(c => c is T && c.Alive).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.ChildComponent<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.ChildComponents<T>(includeInactive);
        public T GetComponentInParent<T>() => transform.ParentComponent<T>();

        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions o) => SendMessage(method, null, o);
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || !c.Alive) continue;
                var m = Engine.FindMethod(c.GetType(), method, value == null ? -1 : 1);
                if (m == null) continue;
                found = true;
                m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {method} has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/');
                int i = path.IndexOf('/');
                if (i < 0) return Engine.Roots().FirstOrDefault(r => r.name == path && r.activeInHierarchy);
                foreach (var r in Engine.Roots())
                    if (r.activeInHierarchy && r.name == path.Substring(0, i))
                    {
                        var t = r.transform.Find(path.Substring(i + 1));
                        if (t && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Engine.allObjects.FirstOrDefault(g => g.Alive && g.name == name && g.activeInHierarchy);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        internal override bool Alive => !destroyed && go != null && !go.destroyed;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.ChildComponent<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.ChildComponents<T>(includeInactive);
        public T GetComponentInParent<T>() => transform.ParentComponent<T>();
        public void SendMessage(string method, object value = null) => go.SendMessage(method, value);
        public void SendMessage(string method, object value, SendMessageOptions o) => go.SendMessage(method, value, o);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; Engine.Refresh(this); }
        }
        public bool isActiveAndEnabled => Alive && isEnabled && go.activeInHierarchy;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
        public RequireComponent(Type t, Type t2, Type t3) { m_Type0 = t; m_Type1 = t2; m_Type2 = t3; }
    }
}
