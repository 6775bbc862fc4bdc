// Stand-in for the Unity engine: colliders, rigidbody, character controller, raycasts (no physics is simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2 * transform.lossyScale.x);
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;
        public void AddForce(Vector3 f) => velocity += f / mass;
        public void MovePosition(Vector3 p) => transform.position = p;
    }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// Move shifts the transform; the ground is the plane y = 0 in world space (isGrounded when y <= 0 after Move,
    /// and the controller is then put back on it).
    public sealed class CharacterController : Collider
    {
        public float stepOffset = 0.3f, slopeLimit = 45, skinWidth = 0.08f, radius = 0.5f, height = 2, minMoveDistance = 0.001f;
        public Vector3 center;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        public CollisionFlags Move(Vector3 motion)
        {
            var p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
        public bool SimpleMove(Vector3 speed) { Move((speed + Vector3.down * 9.81f) * Time.deltaTime); return isGrounded; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly Dictionary<string, int> custom = new Dictionary<string, int>();
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// Built-in layers by their Unity numbers; any other name gets the next free user layer (8..31).
        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(names, name);
            if (i >= 0 && name != "") return i;
            if (!custom.TryGetValue(name, out i)) custom[name] = i = 8 + custom.Count;
            return i;
        }
        public static string LayerToName(int layer)
        {
            if (layer < names.Length) return names[layer];
            foreach (var kv in custom) if (kv.Value == layer) return kv.Key;
            return "";
        }
        public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) m |= 1 << NameToLayer(n); return m; }
    }

    /// No colliders are simulated: rays hit nothing.
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1) => false;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1) { hit = default; return false; }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -1) => false;
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1) { hit = default; return false; }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -1) => new RaycastHit[0];
        public static Collider[] OverlapSphere(Vector3 p, float r, int layerMask = -1) => new Collider[0];
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
    }
}
