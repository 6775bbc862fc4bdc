// Stand-in for the Unity engine: colliders, rigidbody, character controller, raycasts and trigger contacts
// between collider bounds (no forces or collisions are simulated).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public bool enabled = true;
        public bool isTrigger;
        public Collider() { all.Add(this); }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal bool Live => Alive && go.inScene && enabled && go.activeInHierarchy;
        /// The Rigidbody or CharacterController on this object or the nearest parent that has one: what moves it.
        internal Component Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    foreach (var c in t.go.components) if ((c is Rigidbody || c is CharacterController) && c.Alive) return c;
                return null;
            }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
    }

    /// Move shifts the transform; the ground is the plane y = 0 in world space: isGrounded is true when y <= 0
    /// after a Move, and the controller is then put back on it. Its bounds are the capsule's box.
    public sealed class CharacterController : Collider
    {
        public float stepOffset = 0.3f;
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(new Vector3(radius * 2, height, radius * 2), transform.lossyScale));
        public bool isGrounded { get; private set; }
        public void Move(Vector3 motion)
        {
            var p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly Dictionary<string, int> custom = new Dictionary<string, int>();
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// Built-in layers by their Unity numbers; any other name gets the next free user layer (8..31).
        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(builtIn, name);
            if (i >= 0 && name != "") return i;
            if (!custom.TryGetValue(name, out i)) custom[name] = i = 8 + custom.Count;
            return i;
        }
    }

    /// Colliders are their bounds boxes. A ray hits the nearest live collider of the mask that doesn't hold its
    /// origin. Once a frame (before Update, as Unity's physics step) a collider moved by a Rigidbody or
    /// CharacterController that overlaps another one, either being a trigger, gives OnTriggerEnter once on both
    /// objects, and OnTriggerExit when they part while both stay live.
    public static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            var ray = new Ray(origin, direction);
            bool found = false;
            foreach (var c in Collider.all)
            {
                if (!c.Live || (layerMask & (1 << c.go.layer)) == 0) continue;
                var b = c.bounds;
                if (b.Contains(origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) continue;
                maxDistance = d; found = true;
                hit = new RaycastHit { point = origin + ray.direction * d, distance = d, collider = c };
            }
            return found;
        }

        internal static void UpdateContacts()
        {
            Collider.all.RemoveAll(c => !c.Alive);
            var live = Collider.all.Where(c => c.Live).Select(c => (c, b: c.bounds, body: c.Body)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in live.Where(x => x.body != null))
                foreach (var o in live)
                {
                    if (o.body == a.body || o.body != null && o.c.GetInstanceID() < a.c.GetInstanceID() || !(a.c.isTrigger || o.c.isTrigger)) continue;
                    if (a.b.Intersects(o.b)) now.Add((a.c, o.c));
                }
            var before = contacts;
            contacts = now;
            foreach (var (a, o) in before)
                if (!now.Contains((a, o)) && a.Live && o.Live) { Engine.SendTriggerExit(o, a.go); Engine.SendTriggerExit(a, o.go); }
            foreach (var (a, o) in now)
                if (!before.Contains((a, o)) && a.Live && o.Live) { Engine.SendTrigger(o, a.go); Engine.SendTrigger(a, o.go); }
        }

        internal static void Reset() { contacts.Clear(); Collider.all.Clear(); }
    }
}
