// Stand-in for Unity (UnityEngine): the frame loop that the engine runs, which the start and the tests drive.
// Start before the first Update, Update each frame, Invoke, coroutines, end-of-frame destruction; real time.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static partial class Frame
    {
        public static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static double Now => clock.Elapsed.TotalSeconds;
        public static bool quitRequested;
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly List<(Coroutine routine, double until)> routines = new List<(Coroutine, double)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        internal static readonly List<Func<bool>> updaters = new List<Func<bool>>();

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due, repeat;
        }

        /// <summary>Queues work from another thread (a finished web request, a socket event) for the frame loop's thread.</summary>
        public static void Post(Action action) => posted.Enqueue(action);

        public static void Step()
        {
            double now = clock.Elapsed.TotalSeconds;
            UseMainThreadContext();
            while (posted.TryDequeue(out Action action)) Safe(action);

            List<MonoBehaviour> live = Scene.AllComponents().OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Scene.Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in live)
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Scene.Call(mb, "Update");

            // Due times are real seconds, so Invoke ignores Time.timeScale here, unlike Unity,
            // where a timeScale of 0 holds invokes back.
            foreach (Invocation call in invokes.Where(i => i.due <= Now).ToList())
            {
                if (call.repeat > 0) call.due += call.repeat; else invokes.Remove(call);
                if (call.target.destroyed) { invokes.Remove(call); continue; }
                if (Scene.Has(call.target, call.method)) Scene.Call(call.target, call.method);
                else Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
            }

            ResumeRoutines(false);
            foreach (Func<bool> updater in updaters.ToList()) if (!updater()) updaters.Remove(updater);
            foreach (MonoBehaviour mb in live)
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Scene.Call(mb, "LateUpdate");
            ResumeRoutines(true);

            foreach ((Object target, double at) in destroys.Where(d => d.at <= Now).ToList())
            {
                destroys.Remove((target, at));
                Scene.DestroyNow(target);
            }
            double spent = clock.Elapsed.TotalSeconds - now;
            if (spent < 0.005) Thread.Sleep(5);
        }

        /// <summary>Runs frames until the condition holds or the time is up; tells which.</summary>
        public static bool RunUntil(Func<bool> condition, double seconds = 10)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > end) return false;
                Step();
            }
            return true;
        }

        /// <summary>Empties the scene and every queue, as a fresh start of the program would.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Scene.roots.ToList()) Scene.DestroyNow(root);
            Scene.roots.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            updaters.Clear();
            while (posted.TryDequeue(out _)) { }
            quitRequested = false;
            Application.Reset();
        }

        static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.stopped)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                // The end time is fixed from timeScale when the wait starts; Unity counts scaled
                // time each frame, so a later timeScale change alters a wait there but not here.
                double until = current is WaitForSeconds w ? Now + w.seconds / Math.Max(Time.timeScale, 1e-6f) : 0;
                co.waitingOn = current;
                routines.Add((co, until));
                return;
            }
        }

        static void ResumeRoutines(bool endOfFrame)
        {
            foreach ((Coroutine co, double until) entry in routines.ToList())
            {
                Coroutine co = entry.co;
                // Only destruction or a stop ends a waiting coroutine here; Unity also ends all of
                // an object's coroutines when its GameObject is deactivated.
                if (co.stopped || co.owner.destroyed) { routines.Remove(entry); co.done = true; continue; }
                bool ready;
                switch (co.waitingOn)
                {
                    case WaitForEndOfFrame _: ready = endOfFrame; break;
                    case WaitForSeconds _: ready = !endOfFrame && Now >= entry.until; break;
                    case CustomYieldInstruction c: ready = !endOfFrame && !c.keepWaiting; break;
                    case Coroutine other: ready = !endOfFrame && (other.done || other.stopped); break;
                    case AsyncOperation op: ready = !endOfFrame && op.isDone; break;
                    default: ready = !endOfFrame; break;
                }
                if (!ready) continue;
                routines.Remove(entry);
                Advance(co);
            }
        }

        internal static void StopRoutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach ((Coroutine co, double _) in routines)
                if (co.owner == (object)owner && (routine == null || co.stack.Last() == routine)) co.stopped = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add(new Invocation { target = target, method = method, due = Now + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour target, string method) =>
            invokes.Any(i => i.target == (object)target && (method == null || i.method == method));
    }
}
