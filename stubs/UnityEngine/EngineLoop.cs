// Stand-in for the Unity engine (UnityEngine): the frame loop (EngineLoop, a stand-in extra), Time, the object
// registry, end-of-frame destroys and Instantiate's deep clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;
        public static int FrameCount { get; private set; }

        public static void Step()
        {
            FrameCount++;
            Time.BeginFrame();
            Input.BeginFrame();
            SceneManager.ProcessPending();

            foreach (var b in World.behaviours.ToArray())
                if (b.running && !b.started && !b.destroyed) { b.started = true; Messages.Send(b, Msg.Start); }

            // One snapshot for the frame's phases: behaviours added later have not started, so Each skips them anyway.
            var all = World.behaviours.ToArray();

            Time.fixedAccum += Time.deltaTime;
            for (int n = 0; Time.fixedAccum >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0; n++)
            {
                Time.fixedAccum -= Time.fixedDeltaTime;
                // Ten steps run at most, and any time still left over is dropped; Unity instead
                // limits catch-up through Time.maximumDeltaTime.
                if (n >= 10) { Time.fixedAccum = 0; break; }
                Time.inFixed = true;
                Each(all, Msg.FixedUpdate);
                Physics.Simulate(Time.fixedDeltaTime);
                Tick(Coroutine.Phase.Fixed);
                Time.inFixed = false;
            }

            Each(all, Msg.Update);
            Tick(Coroutine.Phase.Update);
            try { DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime); }
            catch (Exception e) { Messages.Report(null, "DOTween.ManualUpdate", e); }
            Animator.TickEvents();
            Each(all, Msg.LateUpdate);
            Tick(Coroutine.Phase.EndOfFrame);
            World.FlushDestroys();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Reset()
        {
            World.Clear();
            Time.Reset();
            Random.Reset();
            DG.Tweening.DOTween.Clear();
            SceneManager.ResetState();
            EventSystems.EventSystem.current = null;
            Input.Reset();
            PlayerPrefs.Reset();
            Physics.Reset();
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            FrameCount = 0;
        }

        static void Each(MonoBehaviour[] all, Msg msg)
        {
            foreach (var b in all)
                if (b.running && b.started && !b.destroyed) Messages.Send(b, msg);
        }

        static void Tick(Coroutine.Phase phase)
        {
            foreach (var co in World.coroutines.ToArray()) co.Tick(phase);
            World.coroutines.RemoveAll(c => c.done);
        }
    }

    public static class Time
    {
        internal static double scaledTime, unscaledTotal, fixedAccum;
        internal static bool inFixed;
        static float frameDelta, scale = 1f;

        /// <summary>
        /// Inside FixedUpdate this still gives the frame's scaled time, unlike Unity, which returns
        /// Time.fixedTime there.
        /// </summary>
        public static float time => (float)scaledTime;
        /// <summary>
        /// This grows by 1/60 s on each Step, not by real elapsed time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledTotal;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void BeginFrame()
        {
            // Each frame lasts exactly 1/60 s however long the step really took, unlike Unity,
            // where deltaTime is the measured duration of the previous frame.
            unscaledDeltaTime = EngineLoop.FrameTime;
            frameDelta = EngineLoop.FrameTime * scale;
            unscaledTotal += unscaledDeltaTime;
            scaledTime += frameDelta;
        }

        internal static void Reset()
        {
            scaledTime = unscaledTotal = fixedAccum = 0;
            frameDelta = unscaledDeltaTime = 0f;
            scale = 1f;
            fixedDeltaTime = 0.02f;
            inFixed = false;
        }
    }

    // Every live object and the per-kind component lists the loop walks, in creation order.
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<(Object obj, double at)> delayedDestroys = new List<(Object, double)>();
        internal static int hold; // > 0: no Awake/OnEnable/OnDisable now (scene build, clone building)

        internal static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour b: behaviours.Add(b); break;
                case Collider col: colliders.Add(col); break;
                case Rigidbody rb: bodies.Add(rb); break;
                case Animator a: animators.Add(a); break;
                case Camera cam: cameras.Add(cam); break;
            }
        }

        internal static void FlushDestroys()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                if (delayedDestroys[i].at <= Time.scaledTime + 1e-6) { pendingDestroys.Add(delayedDestroys[i].obj); delayedDestroys.RemoveAt(i); }
            for (int guard = 0; pendingDestroys.Count > 0 && guard < 100; guard++)
            {
                var batch = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            Compact();
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go)
            {
                var tree = Life.Subtree(go);
                go.tr.Link(null);
                foreach (var g in tree)
                    foreach (var c in g.comps.ToArray())
                        if (c is MonoBehaviour b && b.running) { b.running = false; Messages.Send(b, Msg.OnDisable); }
                foreach (var g in tree)
                {
                    foreach (var c in g.comps.ToArray())
                    {
                        if (c is MonoBehaviour b) { b.StopAllCoroutines(); if (b.awoken) Messages.Send(b, Msg.OnDestroy); }
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    b.StopAllCoroutines();
                    if (b.running) { b.running = false; Messages.Send(b, Msg.OnDisable); }
                    if (b.awoken) Messages.Send(b, Msg.OnDestroy);
                }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        internal static void Compact()
        {
            objects.RemoveAll(x => x.destroyed);
            behaviours.RemoveAll(x => x.destroyed);
            colliders.RemoveAll(x => x.destroyed);
            bodies.RemoveAll(x => x.destroyed);
            animators.RemoveAll(x => x.destroyed);
            cameras.RemoveAll(x => x.destroyed);
        }

        // Scene unload: every root not kept by DontDestroyOnLoad goes (prefab roots too, silently).
        internal static void DestroyScene()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.tr.par == null && !go.dontDestroy) DestroyNow(go);
            Compact();
        }

        // After a scene build: Awake then OnEnable for every active scene object, parents before children.
        internal static void ActivateAll()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.tr.par == null) Life.RefreshTree(go);
        }

        internal static void Clear()
        {
            foreach (var go in objects)
            {
                foreach (var c in go.comps) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); animators.Clear(); cameras.Clear();
            coroutines.Clear(); pendingDestroys.Clear(); delayedDestroys.Clear();
            hold = 0;
        }
    }

    // Instantiate: a deep clone of the hierarchy; references into the source hierarchy point at the clone's parts.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static T Clone<T>(T original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? pose) where T : Object
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return (T)original.CloneAsset();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            World.hold++;
            try
            {
                root = CloneTree(src, map);
                foreach (var pair in map)
                    if (pair.Key is Component sc && !(sc is Transform && !(sc is RectTransform)))
                    {
                        CopyFields(sc, (Component)pair.Value, map);
                        ((Component)pair.Value).OnCloned(sc);
                    }
                root.name = src.name + "(Clone)";
                var rt = root.tr;
                if (pose.HasValue)
                {
                    rt.Link(parent);
                    rt.position = pose.Value.pos;
                    rt.rotation = pose.Value.rot;
                }
                else if (parent != null && !worldStays) rt.Link(parent);
                else
                {
                    rt.lp = src.tr.position;
                    rt.lr = src.tr.rotation;
                    if (parent != null) rt.SetParent(parent, true);
                }
            }
            finally { World.hold--; }
            Life.RefreshTree(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeSelfFlag = src.activeSelfFlag;
            if (src.tr is RectTransform) g.tr.ReplaceWithRect();
            g.tr.lp = src.tr.lp; g.tr.lr = src.tr.lr; g.tr.ls = src.tr.ls;
            map[src] = g;
            map[src.tr] = g.tr;
            foreach (var c in src.comps)
                if (!(c is Transform) && !c.destroyed) map[c] = g.AddRaw(c.GetType());
            foreach (var k in src.tr.kids) CloneTree(k.go, map).tr.Link(g.tr);
            return g;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var arr)) return arr;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    list.Add(f);
            }
            return fieldCache[type] = list.ToArray();
        }

        // Only what Unity would serialize is copied (Unity values, objects, arrays and List<> of them, [Serializable]
        // classes, UnityEvents); other fields (dictionaries, delegates, tweens...) keep the clone's own initial value.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            // Every field of a serializable type is copied here, private fields and fields marked
            // NonSerialized included; Unity's Instantiate copies only public or SerializeField
            // fields, so other private fields keep their initial values in a Unity clone.
            foreach (var f in Fields(src.GetType()))
                if (Serial(f.FieldType)) f.SetValue(dst, Remap(f.GetValue(src), map, 0));
        }

        static readonly Dictionary<Type, bool> serial = new Dictionary<Type, bool>();
        static bool Serial(Type t)
        {
            if (serial.TryGetValue(t, out var known)) return known;
            serial[t] = false;
            bool r;
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) r = true;
            else if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                r = (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serial(e);
            }
            else r = t.IsClass && !t.IsAbstract && t.GetCustomAttribute<SerializableAttribute>(false) != null &&
                     !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
            return serial[t] = r;
        }

        static object Remap(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null field stays null here, unlike Unity, whose serializer keeps no null for a
                // Serializable class field and gives the clone a new default instance instead.
                case null: return null;
                case string _: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Events.UnityEventBase e: return e.CloneEvent();
                case Array a:
                {
                    var copy = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                    return copy;
                }
                case IList list:
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) copy.Add(Remap(item, map, depth + 1));
                    return copy;
                }
            }
            var type = v.GetType();
            if (type.IsValueType || depth > 8) return v;
            var clone = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in Fields(type))
                if (Serial(f.FieldType)) f.SetValue(clone, Remap(f.GetValue(v), map, depth + 1));
            return clone;
        }
    }
}
