// Stand-in for the Unity engine: asset types (textures, sprites, materials, shaders, meshes, text, audio).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Every sprite reports a fixed 100 by 100 rect at the origin in this stub; Unity gives the
        /// sprite's real area in its texture.
        /// </summary>
        public Rect rect => new Rect(0, 0, 100, 100);
    }

    /// Keeps the properties set on it.
    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, object> props = new Dictionary<string, object>();
        [NonSerialized] readonly HashSet<string> keywords = new HashSet<string>();
        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
            keywords.UnionWith(source.keywords);
        }
        internal Material() { }

        public Color color { get => Get("_Color", Color.white); set => SetColor("_Color", value); }
        T Get<T>(string n, T def) => props.TryGetValue(n, out var v) && v is T t ? t : def;
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetInt(string n, int v) => props[n] = (float)v;
        public int GetInt(string n) => (int)Get(n, 0f);
        public void SetColor(string n, Color v) => props[n] = v;
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST_offset"] = v;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST_offset", new Vector2(0, 0));
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
    }

    /// Global shader state is kept but nothing reads it.
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        static readonly HashSet<string> globalKeywords = new HashSet<string>();
        internal static void ResetGlobals() { globals.Clear(); globalKeywords.Clear(); }
        public static void SetGlobalFloat(string n, float v) => globals[n] = v;
        public static void SetGlobalVector(string n, Vector4 v) => globals[n] = v;
        public static void SetGlobalColor(string n, Color v) => globals[n] = v;
        public static void EnableKeyword(string k) => globalKeywords.Add(k);
        public static void DisableKeyword(string k) => globalKeywords.Remove(k);
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public int vertexCount => vertices.Length;
        /// <summary>
        /// The mergeSubMeshes argument is ignored and only positions and indices are combined, into
        /// one triangle list; Unity makes separate submeshes when it is false and keeps the other
        /// vertex data.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var vs = new List<Vector3>(); var tris = new List<int>();
            foreach (var c in combine)
            {
                if (c.mesh == null) continue;
                foreach (var t in c.mesh.triangles) tris.Add(t + vs.Count);
                foreach (var v in c.mesh.vertices) vs.Add(useMatrices ? c.transform.MultiplyPoint3x4(v) : v);
            }
            vertices = vs.ToArray(); triangles = tris.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    /// Affine transform kept as rotation-scale columns and a translation (enough for mesh combining).
    public struct Matrix4x4
    {
        Vector3 cx, cy, cz, t;
        bool set;
        internal static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
            => new Matrix4x4 { cx = q * Vector3.right * s.x, cy = q * Vector3.up * s.y, cz = q * Vector3.forward * s.z, t = pos, set = true };
        /// <summary>
        /// An unset matrix acts as the identity in this stub, whereas Unity's default Matrix4x4 is
        /// all zeros and maps every point to the origin.
        /// </summary>
        public Vector3 MultiplyPoint3x4(Vector3 p) => set ? MultiplyVector(p) + t : p;
        Vector3 MultiplyVector(Vector3 v) => set ? cx * v.x + cy * v.y + cz * v.z : v;
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => !a.set ? b : !b.set ? a
            : new Matrix4x4 { cx = a.MultiplyVector(b.cx), cy = a.MultiplyVector(b.cy), cz = a.MultiplyVector(b.cz), t = a.MultiplyPoint3x4(b.t), set = true };
    }

    public enum MotionVectorGenerationMode { Camera, Object, ForceNoMotion }

    public sealed class AudioClip : Object { }
}
