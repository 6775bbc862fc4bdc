// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke), yield instructions, StateMachineBehaviour.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, enabledCalled, started, startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value == null ? -1 : 1);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            var r = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            var c = StartCoroutine(r);
            if (c != null) c.methodName = methodName;
            return c;
        }
        public void StopCoroutine(Coroutine c) { if (c != null) c.stopped = true; }
        public void StopCoroutine(IEnumerator r) { foreach (var c in Engine.coroutines) if (c.owner == this && c.routine == r) c.stopped = true; }
        public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (c.owner == this && c.methodName == methodName) c.stopped = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == this) c.stopped = true; }

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke() { foreach (var i in Engine.invokes) if (i.owner == this) i.cancelled = true; }
        public void CancelInvoke(string methodName) { foreach (var i in Engine.invokes) if (i.owner == this && i.method == methodName) i.cancelled = true; }
        public bool IsInvoking() => Engine.invokes.Any(i => i.owner == this && !i.cancelled);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && !i.cancelled && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal string methodName;
        internal object waitFor;
        internal bool stopped, done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; stack.Push(routine); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    /// <summary>
    /// Only isDone exists here, and only engine code can set it; Unity's AsyncOperation also offers
    /// progress, priority, allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// Only the enter and exit callbacks exist here; Unity's StateMachineBehaviour also has
    /// OnStateUpdate, OnStateMove, OnStateIK and state-machine enter and exit callbacks.
    /// </summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
