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
        /// Placeholder art: one blank material, named as the game's materials are, with a level digit after "_";
        /// a skinned mesh (plane, wing) has three parts, one a clip level.
        public Material[] sharedMaterials { get => mats ??= Enumerable.Range(1, this is SkinnedMeshRenderer ? 3 : 1).Select(i => new Material { name = "blank_" + i }).ToArray(); set => mats = value; }
        /// <summary>
        /// Gives the shared material itself in this stub, unlike Unity, where reading material
        /// makes the renderer its own copy.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Rendering.ShadowCastingMode shadowCastingMode;
        public bool receiveShadows;
        public MotionVectorGenerationMode motionVectorGenerationMode;
        public Rendering.LightProbeUsage lightProbeUsage;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage;
        /// <summary>
        /// A fixed unit box at the transform's position in this stub, unlike Unity, whose bounds
        /// enclose the rendered mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
    }

    public class MeshRenderer : Renderer { }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Gives the shared mesh itself (a new empty one when none is set) in this stub, unlike
        /// Unity, which gives the filter its own copy of the shared mesh.
        /// </summary>
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f);
        public static float fogStartDistance, fogEndDistance = 300;
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60, farClipPlane = 1000;
        public static Camera main => Engine.LiveObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        float Aspect => (float)Screen.width / Screen.height;

        // Simple pinhole projection (no roll), good enough for placing UI over world points.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = transform.InverseTransformPoint(p);
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
            if (Math.Abs(h) < 1e-6f) h = 1e-6f;
            return new Vector3(Screen.width * 0.5f + v.x / (h * Aspect) * Screen.width * 0.5f, Screen.height * 0.5f + v.y / h * Screen.height * 0.5f, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * s.z;
            float x = (s.x - Screen.width * 0.5f) / (Screen.width * 0.5f) * h * Aspect, y = (s.y - Screen.height * 0.5f) / (Screen.height * 0.5f) * h;
            return transform.TransformPoint(new Vector3(x, y, s.z));
        }
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) c.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var c in GetComponentsInChildren<ParticleSystem>(true)) c.playing = false; }
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    /// Keeps the parameters it is given and plays the host's small state machine (Engine.AnimatorTransitions):
    /// once a frame an active animator takes the first transition whose condition holds (any-state ones first; one
    /// to the current state only on a trigger), calling OnStateExit/OnStateEnter on its StateMachineBehaviours.
    /// Nothing is drawn or blended.
    public sealed class Animator : Behaviour
    {
        internal static readonly System.Collections.Generic.List<Animator> all = new System.Collections.Generic.List<Animator>();
        [NonSerialized] readonly System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
        [NonSerialized] readonly System.Collections.Generic.HashSet<string> triggers = new System.Collections.Generic.HashSet<string>();
        [NonSerialized] readonly System.Collections.Generic.List<StateMachineBehaviour> behaviours = new System.Collections.Generic.List<StateMachineBehaviour>();
        [NonSerialized] string state = "";
        [NonSerialized] float stateTime;
        public float speed = 1;
        public AnimatorCullingMode cullingMode;

        public Animator() { all.Add(this); }

        public void SetTrigger(string n) => triggers.Add(n);
        public void ResetTrigger(string n) => triggers.Remove(n);
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInteger(string n, int v) => parameters[n] = v;
        /// <summary>
        /// Layer and normalizedTime are ignored in this stub, unlike Unity.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => Enter(stateName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(state);
        /// The behaviours of the controller; a placeholder's animator is given one T when it has none.
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            if (!behaviours.OfType<T>().Any() && go.placeholder) behaviours.Add(ScriptableObject.CreateInstance<T>());
            return behaviours.OfType<T>().ToArray();
        }

        internal static void UpdateAll(float dt)
        {
            all.RemoveAll(a => !a.Alive);
            foreach (var a in all.ToArray()) if (a.go.inScene && a.isActiveAndEnabled) a.Tick(dt);
        }

        void Tick(float dt)
        {
            stateTime += dt * speed;
            var ts = Engine.AnimatorTransitions;
            foreach (var t in ts.Where(t => t.from == "" && (t.to != state || triggers.Contains(t.when))).Concat(ts.Where(t => t.from == state)))
            {
                bool met = float.TryParse(t.when, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds)
                    ? stateTime >= seconds
                    : t.when.StartsWith("!") ? !GetBool(t.when.Substring(1)) : triggers.Remove(t.when) || GetBool(t.when);
                if (met) { Enter(t.to); return; }
            }
        }

        void Enter(string to)
        {
            var from = state;
            state = to; stateTime = 0;
            foreach (var b in behaviours.ToArray())
            {
                try { if (from != "") b.OnStateExit(this, new AnimatorStateInfo(from), 0); b.OnStateEnter(this, new AnimatorStateInfo(to), 0); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        /// The state's full path, as the host's transitions name it ("BaseLayer.jump").
        public bool IsName(string name) => state == name;
        /// <summary>
        /// Fixed values in this stub, unlike Unity, where they give the state's progress and its
        /// length in seconds.
        /// </summary>
        public float normalizedTime => 0;
        public float length => 1;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause in this stub, even with no clip, unlike Unity,
        /// where it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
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

    public class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; }
        /// <summary>
        /// time never advances while Playing in this stub, unlike Unity.
        /// </summary>
        public double time;
        public void Play() => state = PlayState.Playing;
        public void Pause() => state = PlayState.Paused;
        public void Stop() { state = PlayState.Paused; time = 0; }
    }
}
