// Stand-in for Unity (UnityEngine): MonoBehaviour, coroutines, Invoke and Time. Plain: driven by UnityStandIn.Frame.
using System;
using System.Collections;
using UnityStandIn;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Frame.StartRoutine(this, routine);
        }
        public void StopAllCoroutines() => Frame.StopRoutines(this, null);

        public void Invoke(string methodName, float time) => Frame.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Frame.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Frame.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Frame.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Frame.IsInvoking(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object waitingOn;
        internal bool stopped, done;
    }

    public partial class YieldInstruction { }
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
        /// <summary>
        /// A handler added after Complete never runs here, unlike Unity, which calls it at once
        /// when the operation is already done.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }

    public static partial class Time
    {
        public static float timeScale = 1f;
    }
}
