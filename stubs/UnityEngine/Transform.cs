// Stand-in for the Unity engine: Transform and RectTransform (hierarchy and real TRS maths).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Vector3 lpos, lscale = Vector3.one;
        [NonSerialized] Quaternion lrot = Quaternion.identity;

        public Vector3 localPosition { get => lpos; set => lpos = value; }
        public Quaternion localRotation { get => lrot; set => lrot = value; }
        public Vector3 localScale { get => lscale; set => lscale = value; }
        public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT != null ? parentT.TransformPoint(lpos) : lpos;
            set => lpos = parentT != null ? parentT.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => parentT != null ? parentT.rotation * lrot : lrot;
            set => lrot = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT != null ? Vector3.Scale(parentT.lossyScale, lscale) : lscale;

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lpos + lrot * Vector3.Scale(lscale, p);
            return parentT != null ? parentT.TransformPoint(v) : v;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lrot) * (p - lpos), lscale);
        }
        public Matrix4x4 localToWorldMatrix => parentT != null ? parentT.localToWorldMatrix * Matrix4x4.TRS(lpos, lrot, lscale) : Matrix4x4.TRS(lpos, lrot, lscale);
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        static Vector3 Div(Vector3 a, Vector3 s) => new Vector3(s.x != 0 ? a.x / s.x : 0, s.y != 0 ? a.y / s.y : 0, s.z != 0 ? a.z / s.z : 0);

        public void Translate(Vector3 d, Space space = Space.Self) => position += space == Space.Self ? rotation * d : d;
        public void Translate(float x, float y, float z, Space space = Space.Self) => Translate(new Vector3(x, y, z), space);
        public void Rotate(Vector3 euler, Space space = Space.Self)
        {
            var q = Quaternion.Euler(euler);
            if (space == Space.Self) lrot = lrot * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space space = Space.Self) => Rotate(new Vector3(x, y, z), space);
        public void Rotate(Vector3 axis, float angle, Space space = Space.Self)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (space == Space.Self) lrot = lrot * q; else rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 p) => LookAt(p, Vector3.up);
        public void LookAt(Vector3 p, Vector3 up) { var d = p - position; if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, up); }

        // Hierarchy
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        /// On a placeholder, a child index past the last child adds blank children up to it (as Find does by name).
        public Transform GetChild(int i)
        {
            while (go.placeholder && i >= children.Count) Placeholders.NewChild(this, "Child" + children.Count);
            return children[i];
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays) => SetParent(p, worldPositionStays, true);
        internal void SetParent(Transform p, bool worldPositionStays, bool refresh)
        {
            if (p == this || p == parentT && p != null) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                lscale = parentT != null ? Div(ws, parentT.lossyScale) : ws;
            }
            if (!refresh) return;
            if (p != null && p.go.inScene && !go.inScene) Engine.AddToScene(go);
            else Engine.RefreshTree(go);
        }
        internal void SetParentRaw(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }
        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : Engine.allObjects.Where(g => g.transform.parentT == null).ToList().IndexOf(go);
        public void SetSiblingIndex(int i)
        {
            // A Transform without a parent keeps its place unchanged here, while Unity moves a
            // root object among the scene's root objects.
            if (parentT == null) return;
            var l = parentT.children; l.Remove(this); l.Insert(Mathf.Clamp(i, 0, l.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                var next = t.children.FirstOrDefault(c => c.Alive && c.go.name == part);
                // On a placeholder, a name that is not found becomes a new child. Unity's Find
                // returns null in that case.
                if (next == null && t.go.placeholder) next = Placeholders.NewChild(t, part);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        internal IEnumerable<Transform> Subtree(bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.Subtree(includeInactive)) yield return d;
        }
        /// A placeholder holds whatever component the code asks of it: one missing in its children is added to it.
        internal T ChildComponent<T>(bool includeInactive)
        {
            T found = ChildComponents<T>(includeInactive).FirstOrDefault();
            if (found == null && go.placeholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract) return (T)(object)go.AddComponent(typeof(T));
            return found;
        }
        internal T[] ChildComponents<T>(bool includeInactive)
            => Subtree(includeInactive).SelectMany(t => t.go.components).Where(c => c is T && c.Alive).Cast<T>().ToArray();
        internal T ParentComponent<T>()
        {
            for (var t = this; t != null; t = t.parentT)
                foreach (var c in t.go.components) if (c is T r && c.Alive) return r;
            return default;
        }

        internal virtual void CopyTo(Transform t) { t.lpos = lpos; t.lrot = lrot; t.lscale = lscale; }

        // Turns a plain Transform into a RectTransform (Unity does this when a UI component is added).
        internal RectTransform ToRect()
        {
            if (this is RectTransform r) return r;
            r = new RectTransform { go = go };
            CopyTo(r);
            r.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            r.children.AddRange(children);
            foreach (var c in children) c.parentT = r;
            go.components[0] = r;
            destroyed = true;
            return r;
        }
    }

    public enum Space { World, Self }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>
        /// anchoredPosition is simply localPosition in this stub, and offsetMin, offsetMax and rect
        /// are built from it and sizeDelta alone. In Unity these values are measured against the
        /// anchors, which this stub does not have.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        /// <summary>
        /// The rect is always sizeDelta laid around the pivot. In Unity the rect matches sizeDelta
        /// only when the anchors coincide.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            if (t is RectTransform r) { r.pivot = pivot; r.sizeDelta = sizeDelta; }
        }
    }
}
