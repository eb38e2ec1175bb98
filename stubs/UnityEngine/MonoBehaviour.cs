// Stand-in for Unity's MonoBehaviour: messages found by name, coroutines and their yield instructions, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_Started;

        internal override void EngineEnable() => Messages.Call(this, "OnEnable");
        internal override void EngineDisable() => Messages.Call(this, "OnDisable");

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Messages.Find(GetType(), methodName);
            if (m.method == null || !typeof(IEnumerator).IsAssignableFrom(m.method.ReturnType) || m.parameters > 1)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!Coroutine.CanStart(this)) return null;
            var e = (IEnumerator)m.method.Invoke(this, m.parameters == 1 ? new object[] { null } : null);
            return Coroutine.Start(this, e, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.coroutines) if (c.owner == this && c.method == methodName) c.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines) if (c.owner == this) c.done = true;
        }

        /// <summary>Calls the method after time seconds of scaled time, even if disabled or inactive meanwhile.</summary>
        public void Invoke(string methodName, float time)
        {
            // The lookup also accepts a method with one parameter, unlike Unity, where Invoke only
            // calls parameterless methods and reports that it couldn't be called.
            if (Messages.Find(GetType(), methodName).method == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, due = Time.s_time + time, tick = Engine.tick });
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { public float waitTime; public WaitForSecondsRealtime(float time) { waitTime = time; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Scaled, Realtime, Fixed, EndOfFrame }

        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait wait;
        internal double until;
        internal long tick;
        internal int frame;
        internal bool done;

        Coroutine() { }

        internal static bool CanStart(MonoBehaviour b)
        {
            if (!b.m_Destroyed && b.gameObject != null && b.gameObject.IsLive) return true;
            Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
            return false;
        }

        internal static Coroutine Start(MonoBehaviour b, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: the routine is null"); return null; }
            if (!CanStart(b)) return null;
            var c = new Coroutine { owner = b, method = method };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                object y = top.Current;
                tick = Engine.tick; frame = Time.frameCount;
                switch (y)
                {
                    case WaitForSeconds w: wait = Wait.Scaled; until = Time.s_time + w.seconds; return;
                    case WaitForSecondsRealtime w: wait = Wait.Realtime; until = Time.s_realtime + w.waitTime; return;
                    case WaitForFixedUpdate _: wait = Wait.Fixed; return;
                    case WaitForEndOfFrame _: wait = Wait.EndOfFrame; return;
                    // Any other yielded value only waits one frame here, including a nested
                    // IEnumerator or a Coroutine returned by StartCoroutine. Unity instead waits
                    // until that nested routine finishes. Nothing in this stub ever pushes a
                    // second routine onto the stack.
                    default: wait = Wait.Frame; return;
                }
            }
        }

        bool Ready(Wait pass)
        {
            const double eps = 1e-6;
            switch (wait)
            {
                case Wait.Fixed: return pass == Wait.Fixed;
                case Wait.EndOfFrame: return pass == Wait.EndOfFrame;
                case Wait.Scaled: return pass == Wait.Frame && frame < Time.frameCount && Time.s_time >= until - eps;
                case Wait.Realtime: return pass == Wait.Frame && frame < Time.frameCount && Time.s_realtime >= until - eps;
                default: return pass == Wait.Frame && frame < Time.frameCount;
            }
        }

        /// <summary>Resumes the coroutines waiting for this point of the frame (not those that yielded during this pass).</summary>
        internal static void Resume(Wait pass)
        {
            long t = ++Engine.tick;
            foreach (var c in Engine.coroutines.ToArray())
                if (!c.done && c.tick < t && c.Ready(pass)) c.Step();
            Engine.coroutines.RemoveAll(c => c.done);
        }
    }

    /// <summary>Finds the engine's messages on script types by name, private ones too, and calls them.</summary>
    static class Messages
    {
        static readonly Dictionary<(Type, string), (MethodInfo method, int parameters)> cache = new Dictionary<(Type, string), (MethodInfo, int)>();
        static readonly object NoArg = new object();

        internal static (MethodInfo method, int parameters) Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var r)) return r;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) { r = (m, m.GetParameters().Length); break; }
                if (r.method != null) break;
            }
            cache[(type, name)] = r;
            return r;
        }

        /// <summary>Calls the message if the script has it; an exception is logged and the caller goes on.</summary>
        internal static bool Call(MonoBehaviour b, string name) => Call(b, name, NoArg);
        internal static bool Call(MonoBehaviour b, string name, object arg)
        {
            var (m, n) = Find(b.GetType(), name);
            if (m == null || (n == 1 && arg == NoArg)) return false;
            try
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, n == 1 ? new[] { arg } : null, null);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }
}
