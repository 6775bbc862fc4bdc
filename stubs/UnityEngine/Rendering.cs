// Stand-in for the Unity engine: renderers, camera, light, fog, particles, animator, timeline (state only, nothing is drawn).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled = true;
        public Material sharedMaterial { get => sharedMaterials.Length > 0 ? mats[0] : null; set => mats = new[] { value }; }
        public Material[] sharedMaterials { get => mats ??= new[] { new Material { name = "Default-Material" } }; set => mats = value; }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        public Rendering.ShadowCastingMode shadowCastingMode;
        public bool receiveShadows;
        public Rendering.LightProbeUsage lightProbeUsage;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage;
        public int sortingOrder;
        public MotionVectorGenerationMode motionVectorGenerationMode;
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform rootBone;
        public Transform[] bones = new Transform[0];
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public enum LightType { Spot, Directional, Point }
    public enum LightShadows { None, Hard, Soft }

    public sealed class Light : Behaviour
    {
        public LightType type = LightType.Directional;
        public Color color = Color.white;
        public float intensity = 1;
        public LightShadows shadows;
        public float shadowStrength = 1;
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode = FogMode.Linear;
        public static Color fogColor = Color.gray;
        public static float fogDensity, fogStartDistance, fogEndDistance = 300;
        public static Color ambientLight = Color.gray;
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth, orthographicSize = 5;
        public bool orthographic;
        public Color backgroundColor;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public static Camera main => Engine.LiveObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        public float aspect => (float)Screen.width / Screen.height;

        // Simple pinhole projection (no roll), good enough for placing UI over world points.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = transform.InverseTransformPoint(p);
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
            if (Math.Abs(h) < 1e-6f) h = 1e-6f;
            return new Vector3(Screen.width * 0.5f + v.x / (h * aspect) * Screen.width * 0.5f, Screen.height * 0.5f + v.y / h * Screen.height * 0.5f, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * s.z;
            float x = (s.x - Screen.width * 0.5f) / (Screen.width * 0.5f) * h * aspect, y = (s.y - Screen.height * 0.5f) / (Screen.height * 0.5f) * h;
            return transform.TransformPoint(new Vector3(x, y, s.z));
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Ray ScreenPointToRay(Vector3 s) => new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position);
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public MainModule main => new MainModule(this);
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; if (withChildren) foreach (var c in Children()) c.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var c in Children()) c.playing = false; }
        public void Pause(bool withChildren = true) => Stop(withChildren);
        public void Clear(bool withChildren = true) { }
        public void Simulate(float t, bool withChildren = true, bool restart = true) { }
        ParticleSystem[] Children() => GetComponentsInChildren<ParticleSystem>(true);

        public float duration = 5, startDelay, startLifetime = 5, startSpeed = 5, startSize = 1, simulationSpeed = 1;
        public bool loop = true, playOnAwake = true;
        public Color startColor = Color.white;

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float simulationSpeed { get => ps.simulationSpeed; set => ps.simulationSpeed = value; }
            public MinMaxCurve startDelay { get => ps.startDelay; set => ps.startDelay = value.constant; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value.constant; }
            public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value.constant; }
            public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value.constant; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value.color; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float f) => new MinMaxCurve(f);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public sealed class Animator : Behaviour
    {
        [NonSerialized] readonly System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
        [NonSerialized] string state = "";
        public float speed = 1;
        public AnimatorCullingMode cullingMode;
        public bool applyRootMotion;
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetTrigger(string n) => parameters[n] = true;
        public void ResetTrigger(string n) => parameters.Remove(n);
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInteger(string n, int v) => parameters[n] = v;
        public int GetInteger(string n) => parameters.TryGetValue(n, out var v) && v is int i ? i : 0;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => state = stateName;
        public void CrossFade(string stateName, float duration, int layer = -1, float normalizedTime = 0) => state = stateName;
        public void Rebind() { parameters.Clear(); state = ""; }
        public void Update(float dt) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(state);
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => new T[0];
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
        public float normalizedTime => 0;
        public float length => 1;
        public float speed => 1;
        public bool loop => false;
        public int shortNameHash => (state ?? "").GetHashCode();
        public int fullPathHash => (state ?? "").GetHashCode();
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum LightProbeUsage { Off, BlendProbes, UseProxyVolume = 4, CustomProvided }
    public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorWrapMode { Hold, Loop, None }

    public class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; }
        public double time, duration;
        public bool playOnAwake = true;
        public DirectorWrapMode extrapolationMode;
        public event Action<PlayableDirector> played, paused, stopped;
        public void Play() { state = PlayState.Playing; played?.Invoke(this); }
        public void Pause() { state = PlayState.Paused; paused?.Invoke(this); }
        public void Resume() => state = PlayState.Playing;
        public void Stop() { state = PlayState.Paused; time = 0; stopped?.Invoke(this); }
        public void Evaluate() { }
    }
}
