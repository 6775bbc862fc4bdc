// Stand-in for the Unity engine: colliders, rigidbody, character controller, raycasts (no physics is simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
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
    /// after a Move, and the controller is then put back on it.
    public sealed class CharacterController : Collider
    {
        public float stepOffset = 0.3f;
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

    /// No colliders are simulated: rays hit nothing.
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => false;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) { hit = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { hit = default; return false; }
    }
}
