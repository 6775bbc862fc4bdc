// Small working replacement for DOTween (DG.Tweening, outside code): tweens and sequences that really
// advance over the engine stand-in's frames. A hidden runner object (made on first use, again after the
// engine was reset) ticks them each frame with Time.deltaTime; callbacks fire in the frame they are
// reached. Only the API that the game's scripts call is here.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    /// <summary>
    /// This enum lacks DOTween's Flash, InFlash, OutFlash and InOutFlash eases and its internal
    /// values, so scripts naming them do not compile against this stub.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }
    /// <summary>
    /// Incremental is accepted but plays like Restart in this stub; in DOTween each Incremental
    /// loop starts where the previous one ended.
    /// </summary>
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public abstract class Tween
    {
        internal object id, target;
        internal float duration, delay, elapsedDelay, elapsed, seqStart;
        internal int loops = 1, completedLoops, curLoop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, autoKill = true, startupDone, playedOnce, isComplete;
        internal Sequence parent;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal Tween Root => parent == null ? this : parent.Root;
        internal virtual void Startup() { }
        /// Shows the state at pos (0..duration) of loop number loop; prevLoop is the loop shown before.
        internal abstract void Apply(float pos, int loop, int prevLoop);
        /// Goes back to the start without callbacks (a restarting sequence does this to its children).
        internal abstract void Rewind();

        /// Moves to total seconds after the delay and fires the callbacks that this passes.
        internal void Goto(float total, bool update)
        {
            if (!startupDone) { startupDone = true; Startup(); }
            if (!playedOnce && update) { playedOnce = true; DOTween.Fire(onStart); }
            bool wasComplete = isComplete;
            int prevCompleted = completedLoops, loop, count = Math.Max(loops, 1);
            float pos;
            bool complete = duration <= 0 || loops >= 0 && total >= FullDuration;
            if (duration <= 0) { loop = 0; pos = 0; }
            else if (complete) { loop = count - 1; pos = duration; }
            else { total = Math.Max(0, total); loop = (int)(total / duration); pos = total - loop * duration; }
            int prevLoop = curLoop;
            curLoop = loop; completedLoops = complete ? count : loop; isComplete = complete;
            Apply(pos, loop, prevLoop);
            if (!Root.active) return;
            DOTween.Fire(onUpdate);
            if (update) for (int i = prevCompleted; i < completedLoops && i < prevCompleted + 100; i++) DOTween.Fire(onStepComplete);
            if (complete && !wasComplete) DOTween.Fire(onComplete);
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void ApplyValue(float k);
        internal abstract void SetFrom();

        internal override void Apply(float pos, int loop, int prevLoop)
        {
            if (target is Object o && !o) return;
            float p = duration > 0 ? pos / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            ApplyValue(EaseManager.Evaluate(ease, p));
        }

        internal override void Rewind()
        {
            if (!startupDone) return;
            curLoop = completedLoops = 0; isComplete = false;
            if (!(target is Object o && !o)) ApplyValue(EaseManager.Evaluate(ease, 0));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        float lastAppendAt, lastTime = -1;

        internal Sequence() { ease = Ease.Linear; }

        sealed class CallbackItem : Tween
        {
            internal readonly TweenCallback callback;
            internal CallbackItem(TweenCallback cb) { callback = cb; }
            internal override void Apply(float pos, int loop, int prevLoop) { }
            internal override void Rewind() { }
        }

        internal Sequence Insert(float at, Tween t)
        {
            DOTween.tweens.Remove(t);
            t.parent = this;
            at += t.delay; t.delay = 0;
            if (t.loops < 0) t.loops = 1;
            t.autoKill = false;
            t.seqStart = at;
            items.Add(t);
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }
        internal Sequence Append(Tween t) { lastAppendAt = duration; return Insert(duration, t); }
        internal Sequence Join(Tween t) => Insert(lastAppendAt, t);
        internal Sequence AppendInterval(float interval) { duration += interval; return this; }
        internal Sequence AppendCallback(TweenCallback cb) => Insert(duration, new CallbackItem(cb));

        float Map(int loop, float pos)
        {
            float p = duration > 0 ? pos / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            return duration * EaseManager.Evaluate(ease, p);
        }

        internal override void Apply(float pos, int loop, int prevLoop)
        {
            if (loop != prevLoop)
            {
                if (loop > prevLoop) Advance(lastTime, Map(prevLoop, duration));
                if (loop < prevLoop || loopType != LoopType.Yoyo) RewindItems();
            }
            Advance(lastTime, Map(loop, pos));
        }

        void Advance(float from, float to)
        {
            lastTime = to;
            bool forward = to >= from;
            var list = forward ? items.ToList() : Enumerable.Reverse(items).ToList();
            foreach (var t in list)
            {
                if (!Root.active) return;
                float s = t.seqStart, e = s + t.FullDuration;
                if (t is CallbackItem c)
                {
                    if (forward ? s > from && s <= to : s < from && s >= to) DOTween.Fire(c.callback);
                }
                else if (forward) { if (to >= s && from < e) t.Goto(Math.Min(to - s, t.FullDuration), true); }
                else if (from > s && to < e) t.Goto(Math.Max(to - s, 0), true);
            }
        }

        void RewindItems()
        {
            for (int i = items.Count - 1; i >= 0; i--) items[i].Rewind();
            lastTime = -1;
        }

        internal override void Rewind()
        {
            if (!startupDone) return;
            curLoop = completedLoops = 0; isComplete = false;
            RewindItems();
        }

        internal void KillItems() { foreach (var t in items) { t.active = false; if (t is Sequence s) s.KillItems(); } }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        static DOTween() { Engine.ResetDone += () => tweens.Clear(); }

        sealed class DOTweenRunner : MonoBehaviour { void Update() => Tick(); }

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                try
                {
                    if (t.target is Object o && !o) { Kill(t, false); continue; }
                    float d = dt;
                    if (t.elapsedDelay < t.delay)
                    {
                        t.elapsedDelay += d;
                        if (t.elapsedDelay < t.delay) continue;
                        d = t.elapsedDelay - t.delay;
                    }
                    t.elapsed += d;
                    t.Goto(t.elapsed, true);
                    if (t.isComplete && t.autoKill) Kill(t, false);
                }
                catch (Exception e) { Report(e); Kill(t, false); }
            }
        }

        static void Report(Exception e) { Engine.Exceptions.Add(e); Debug.LogException(e); }

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); } catch (Exception e) { Report(e); }
        }

        internal static void Kill(Tween t, bool complete)
        {
            if (!t.active || t.parent != null) return;
            if (complete && t.loops >= 0 && !t.isComplete) t.Goto(t.FullDuration, false);
            if (!t.active) return;
            t.active = false;
            tweens.Remove(t);
            if (t is Sequence s) s.KillItems();
            Fire(t.onKill);
        }

        public static Sequence Sequence() => Add(new Sequence());

        /// Kills the tweens with this id or this target; complete first moves them to their end.
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            var hits = tweens.Where(t => t.active && t.parent == null && (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId))).ToList();
            foreach (var t in hits) Kill(t, complete);
            return hits.Count;
        }

        internal static TweenerCore<T> Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, object target = null)
            => Add(new TweenerCore<T>(getter, setter, endValue, duration, lerp) { target = target });

        internal static float Lerp(float a, float b, float k) => a + (b - a) * k;
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float k) => a + (b - a) * k;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
        internal static Vector4 Lerp(Vector4 a, Vector4 b, float k) => a + (b - a) * k;
        internal static Color Lerp(Color a, Color b, float k) => new Color(Lerp(a.r, b.r, k), Lerp(a.g, b.g, k), Lerp(a.b, b.b, k), Lerp(a.a, b.a, k));

        /// <summary>
        /// The return types here take one type argument, unlike DOTween's TweenerCore&lt;T1, T2,
        /// TPlugOptions&gt;.
        /// </summary>
        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) => Make(getter, setter, endValue, duration, Lerp);
        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => Make(getter, setter, endValue, duration, (a, b, k) => (int)Math.Round(a + (b - a) * (double)k));
        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) => Make(getter, setter, endValue, duration, Lerp);
        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) => Make(getter, setter, endValue, duration, Lerp);
        public static TweenerCore<Vector4> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration) => Make(getter, setter, endValue, duration, Lerp);
        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) => Make(getter, setter, endValue, duration, Lerp);
        public static TweenerCore<Vector4> To(DOGetter<Core.Surrogates.Vector4Wrapper> getter, DOSetter<Core.Surrogates.Vector4Wrapper> setter, Vector4 endValue, float duration)
            => Make<Vector4>(() => getter(), v => setter(v), endValue, duration, Lerp);
        /// Tweens a virtual value from startValue to endValue, handing each step to setter.
        public static TweenerCore<float> To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return Make<float>(() => v, x => { v = x; setter(x); }, endValue, duration, Lerp);
        }
    }

    /// Settings and control calls on tweens (DOTween's TweenSettingsExtensions and TweenExtensions).
    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// The target jumps to the given value now and tweens back to where it was.
        public static T From<T>(this T t) where T : Tweener { t.SetFrom(); return t; }

        public static Sequence Append(this Sequence s, Tween t) => s.Append(t);
        public static Sequence Join(this Sequence s, Tween t) => s.Join(t);
        public static Sequence AppendInterval(this Sequence s, float interval) => s.AppendInterval(interval);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.AppendCallback(callback);

        /// Tweens play from their creation on, so this only hands the tween back.
        public static T Play<T>(this T t) where T : Tween => t;
        /// As in DOTween, killing a null tween only warns.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) { Debug.LogWarning("Kill: the tween is null"); return; }
            DOTween.Kill(t, complete);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// A tween of one value of type T between the getter's value and an end value.
    public sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        T startValue, endValue;
        bool isFrom;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp;
        }

        internal override void Startup() { if (!isFrom) startValue = getter(); }
        internal override void ApplyValue(float k) => setter(lerp(startValue, endValue, k));
        internal override void SetFrom()
        {
            isFrom = true;
            var current = getter();
            startValue = endValue; endValue = current;
            setter(startValue);
        }
    }
}

namespace DG.Tweening.Core.Surrogates
{
    /// Vector4 stand-in that DOTween uses on some platforms; converts both ways.
    public struct Vector4Wrapper
    {
        public Vector4 value;
        public Vector4Wrapper(Vector4 value) { this.value = value; }
        public static implicit operator Vector4(Vector4Wrapper w) => w.value;
        public static implicit operator Vector4Wrapper(Vector4 v) => new Vector4Wrapper(v);
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// Present because scripts name this namespace in a using line; no option types are needed.
    public struct NoOptions { }
}

namespace DG.Tweening.Core.Easing
{
    /// The standard easing curves (Penner's equations) on a 0..1 time.
    public static class EaseManager
    {
        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease == Ease.Linear || ease > Ease.InOutBounce) return t;
            int family = ((int)ease - 2) / 3, kind = ((int)ease - 2) % 3;
            switch (kind)
            {
                case 0: return In(family, t);
                case 1: return 1 - In(family, 1 - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        static float In(int family, float x)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(x * Math.PI / 2);
                case 5: return x <= 0 ? 0 : (float)Math.Pow(2, 10 * x - 10);
                case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - x * x));
                case 7: return x <= 0 || x >= 1 ? x : -(float)(Math.Pow(2, 10 * x - 10) * Math.Sin((10 * x - 10.75) * 2 * Math.PI / 3));
                case 8: return 2.70158f * x * x * x - 1.70158f * x * x;
                case 9: return 1 - OutBounce(1 - x);
                default: return (float)Math.Pow(x, family + 1); // Quad, Cubic, Quart, Quint
            }
        }

        static float OutBounce(float x)
        {
            const float n = 7.5625f, d = 2.75f;
            if (x < 1 / d) return n * x * x;
            if (x < 2 / d) { x -= 1.5f / d; return n * x * x + 0.75f; }
            if (x < 2.5f / d) { x -= 2.25f / d; return n * x * x + 0.9375f; }
            x -= 2.625f / d; return n * x * x + 0.984375f;
        }
    }
}
