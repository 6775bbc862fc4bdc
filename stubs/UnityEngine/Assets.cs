// Stand-in for the Unity engine: asset types (textures, sprites, materials, shaders, meshes, text, audio).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 4;
        public virtual int height { get; set; } = 4;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture { }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; } = new Texture2D(4, 4);
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        public Vector2 pivot => new Vector2(texture.width / 2f, texture.height / 2f);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(texture.width / 100f, texture.height / 100f, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name ?? "" };
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, object> props = new Dictionary<string, object>();
        [NonSerialized] readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
            keywords.UnionWith(source.keywords);
        }
        internal Material() { }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public int renderQueue { get; set; } = 2000;

        T Get<T>(string n, T def) => props.TryGetValue(n, out var v) && v is T t ? t : def;
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetInt(string n, int v) => props[n] = (float)v;
        public int GetInt(string n) => (int)Get(n, 0f);
        public void SetColor(string n, Color v) => props[n] = v;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture v) => props[n] = v;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST_offset"] = v;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST_offset", Vector2.zero);
        public void SetTextureScale(string n, Vector2 v) => props[n + "_ST_scale"] = v;
        public Vector2 GetTextureScale(string n) => Get(n + "_ST_scale", Vector2.one);
        public bool HasProperty(string n) => props.ContainsKey(n);
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        static readonly HashSet<string> globalKeywords = new HashSet<string>();
        internal static void ResetGlobals() { globals.Clear(); globalKeywords.Clear(); }
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
        public static void SetGlobalFloat(string n, float v) => globals[n] = v;
        public static float GetGlobalFloat(string n) => globals.TryGetValue(n, out var v) && v is float f ? f : 0;
        public static void SetGlobalVector(string n, Vector4 v) => globals[n] = v;
        public static Vector4 GetGlobalVector(string n) => globals.TryGetValue(n, out var v) && v is Vector4 f ? f : Vector4.zero;
        public static void SetGlobalColor(string n, Color v) => globals[n] = v;
        public static Color GetGlobalColor(string n) => globals.TryGetValue(n, out var v) && v is Color f ? f : Color.clear;
        public static void EnableKeyword(string k) => globalKeywords.Add(k);
        public static void DisableKeyword(string k) => globalKeywords.Remove(k);
        public static bool IsKeywordEnabled(string k) => globalKeywords.Contains(k);
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
        public int subMeshCount { get; set; } = 1;
        public int vertexCount => vertices.Length;
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var vs = new List<Vector3>(); var tris = new List<int>();
            foreach (var c in combine)
            {
                if (c.mesh == null) continue;
                foreach (var t in c.mesh.triangles) tris.Add(t + vs.Count);
                foreach (var v in c.mesh.vertices) vs.Add(useMatrices ? c.transform.MultiplyPoint3x4(v) : v);
            }
            vertices = vs.ToArray(); triangles = tris.ToArray();
            subMeshCount = mergeSubMeshes ? 1 : combine.Length;
            RecalculateBounds();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    /// Affine transform kept as rotation-scale columns and a translation (enough for mesh combining).
    public struct Matrix4x4
    {
        Vector3 cx, cy, cz, t;
        bool set;
        public static Matrix4x4 identity => TRS(Vector3.zero, Quaternion.identity, Vector3.one);
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
            => new Matrix4x4 { cx = q * Vector3.right * s.x, cy = q * Vector3.up * s.y, cz = q * Vector3.forward * s.z, t = pos, set = true };
        public Vector3 MultiplyPoint3x4(Vector3 p) => set ? cx * p.x + cy * p.y + cz * p.z + t : p;
        public Vector3 MultiplyVector(Vector3 v) => set ? cx * v.x + cy * v.y + cz * v.z : v;
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => !a.set ? b : !b.set ? a
            : new Matrix4x4 { cx = a.MultiplyVector(b.cx), cy = a.MultiplyVector(b.cy), cz = a.MultiplyVector(b.cz), t = a.MultiplyPoint3x4(b.t), set = true };
    }

    public enum MotionVectorGenerationMode { Camera, Object, ForceNoMotion }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }
}
