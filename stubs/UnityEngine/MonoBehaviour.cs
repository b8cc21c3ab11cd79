// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, its messages found by name (Awake, OnEnable, Start,
// Update, ... as Unity does), coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, running, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (destroyed || !go.activeInHierarchy || !go.InScene)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + go?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            World.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in World.coroutines) if (co.owner == this) co.done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal readonly float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        int yieldFrame;
        double until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        // Runs the routine until its next yield (or its end).
        internal void Advance()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    var n = top.GetType().Name;
                    Messages.Report(owner, (n.StartsWith("<") ? n.Substring(1, Math.Max(0, n.IndexOf('>') - 1)) : n) + " (coroutine)", e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator inner) { stack.Push(inner); continue; }
                wait = y;
                yieldFrame = EngineLoop.FrameCount;
                if (y is WaitForSeconds ws) until = Time.scaledTime + ws.seconds;
                else if (y is WaitForSecondsRealtime wr) until = Time.unscaledTotal + wr.seconds;
                return;
            }
        }

        // A routine waiting on this one resumes at once, as in Unity.
        void Finish()
        {
            done = true;
            foreach (var co in World.coroutines.ToArray())
                if (!co.done && co.wait == this && Object.Alive(co.owner) && co.owner.go.activeInHierarchy) co.Advance();
        }

        // Resumes the routine if what it waits for is over, in this phase of the frame.
        internal void Tick(Phase phase)
        {
            if (done) return;
            if (!Object.Alive(owner) || !owner.go.activeInHierarchy) { done = true; return; }
            bool ready;
            switch (wait)
            {
                case WaitForFixedUpdate _: ready = phase == Phase.Fixed; break;
                case WaitForEndOfFrame _: ready = phase == Phase.EndOfFrame; break;
                default:
                    if (phase != Phase.Update || EngineLoop.FrameCount <= yieldFrame) return;
                    ready = wait switch
                    {
                        WaitForSeconds _ => Time.scaledTime >= until - 1e-6,
                        WaitForSecondsRealtime _ => Time.unscaledTotal >= until - 1e-6,
                        Coroutine c => c.done,
                        AsyncOperation op => op.isDone,
                        _ => true,
                    };
                    break;
            }
            if (ready) Advance();
        }
    }

    internal enum Msg { Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy,
        OnTriggerEnter, OnTriggerStay, OnTriggerExit, OnCollisionEnter, OnCollisionStay, OnCollisionExit }

    // Finds and calls the script messages by name, the most derived declaration of that name (private too).
    internal static class Messages
    {
        static readonly string[] names = Enum.GetNames(typeof(Msg));
        static readonly Dictionary<Type, Handler[]> table = new Dictionary<Type, Handler[]>();
        static readonly Dictionary<(Type, string), Handler> byName = new Dictionary<(Type, string), Handler>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // A found message method and whether it takes the one argument (cached, not asked on every call).
        internal sealed record Handler(MethodInfo method, bool takesArg);

        internal static Handler Find(Type type, string name)
        {
            if (byName.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length is int n && n <= 1 && !m.IsGenericMethodDefinition) { found = new Handler(m, n == 1); break; }
                if (found != null) break;
            }
            return byName[(type, name)] = found;
        }

        static Handler[] Get(Type t)
        {
            if (!table.TryGetValue(t, out var arr))
            {
                arr = new Handler[names.Length];
                for (int i = 0; i < names.Length; i++) arr[i] = Find(t, names[i]);
                table[t] = arr;
            }
            return arr;
        }

        internal static void Send(MonoBehaviour b, Msg msg, object arg = null)
        {
            var h = Get(b.GetType())[(int)msg];
            if (h != null) Invoke(b, h, arg);
        }

        internal static void Invoke(MonoBehaviour b, Handler h, object arg)
        {
            try
            {
                var args = h.takesArg ? new[] { arg } : null;
                var result = h.method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator e && !b.destroyed && b.go.activeInHierarchy) b.StartCoroutine(e);
            }
            catch (Exception e) { Report(b, h.method.Name, e); }
        }

        // SendMessage style: every script on the object with a method of that name (disabled ones too).
        internal static int SendToAll(GameObject go, string method, object arg = null)
        {
            int n = 0;
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && Find(b.GetType(), method) is Handler h) { Invoke(b, h, arg); n++; }
            return n;
        }

        /// <summary>
        /// Writes the exception to the process's standard error stream, while Unity sends uncaught
        /// script exceptions to its own log as Debug.LogException does.
        /// </summary>
        internal static void Report(Object where, string what, Exception e) =>
            Console.Error.WriteLine("Exception in " + (where is null ? "" : where.GetType().Name + ".") + what + ": " + e);
    }

    // The script life cycle: Awake/OnEnable/OnDisable follow activeInHierarchy and enabled.
    internal static class Life
    {
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed || World.hold > 0) return;
            var go = b.go;
            bool live = !go.destroyed && go.InScene && go.activeInHierarchy;
            if (live && !b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, Msg.Awake);
                if (b.destroyed) return;
                live = !go.destroyed && go.InScene && go.activeInHierarchy;
            }
            bool run = live && b.enabledFlag;
            if (run && !b.running) { b.running = true; Messages.Send(b, Msg.OnEnable); }
            else if (!run && b.running)
            {
                b.running = false;
                if (!live) b.StopAllCoroutines();
                Messages.Send(b, Msg.OnDisable);
            }
            else if (!live && !b.destroyed && !b.go.activeInHierarchy) b.StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject root)
        {
            if (World.hold > 0) return;
            foreach (var go in Subtree(root))
                foreach (var c in go.comps.ToArray())
                    if (c is MonoBehaviour b) Refresh(b);
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.go); foreach (var k in t.kids) Walk(k); }
            Walk(root.tr);
            return list;
        }
    }
}
