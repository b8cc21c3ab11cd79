// Stand-in for the Unity engine (UnityEngine): nothing is drawn; Camera, Light, renderers, Material, Sprite,
// ParticleSystem and RenderSettings hold their values. Animator keeps its parameters and, as a stand-in extra,
// calls the registered animation events (AddEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                foreach (var c in World.cameras)
                    if (!c.destroyed && c.enabledFlag && c.go.CompareTag("MainCamera") && c.go.InScene && c.go.activeInHierarchy) return c;
                return null;
            }
        }

        // A pinhole projection with the vertical field of view onto the fixed portrait screen.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / (Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z);
            return new Vector3(Screen.width * 0.5f + p.x * k, Screen.height * 0.5f + p.y * k, p.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { name = "Material"; colors["_Color"] = Color.white; }
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            mainTexture = source.mainTexture;
        }
        public Texture mainTexture { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
        public void SetColor(string name, Color value) => colors[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        internal override Object CloneAsset() => new Material(this);
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[1];
        bool owned; // the material getter made this renderer's own copy
        public Material material
        {
            get
            {
                Ensure();
                if (!owned) { mats[0] = mats[0] == null ? new Material() : new Material(mats[0]); owned = true; }
                return mats[0];
            }
            set { Ensure(); mats[0] = value; owned = true; }
        }
        void Ensure() { if (mats.Length == 0) mats = new Material[1]; }
        internal override void OnCloned(Component source) => owned = false; // mats: Instantiate already copied the array
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float time { get; set; }
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true) =>
            Each(withChildren, p => p.time = restart ? t : p.time + t);
        void Each(bool withChildren, Action<ParticleSystem> a)
        {
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
            else a(this);
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> ints = new Dictionary<string, int>();
        List<AnimEvent> events = new List<AnimEvent>();
        List<Timer> timers = new List<Timer>();
        public float speed { get; set; } = 1f;

        sealed class AnimEvent { public string parameter, method; public int value; public float delay, repeat; }
        sealed class Timer { public AnimEvent ev; public float elapsed, next; public int frame; }

        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        // As in Unity, an animator on an inactive object does not take parameters (it starts from defaults).
        bool Playing => go.activeInHierarchy;
        public void SetInteger(string name, int value)
        {
            if (!Playing) return;
            int old = GetInteger(name);
            ints[name] = value;
            if (old == value) return;
            timers.RemoveAll(t => t.ev.parameter == name);
            foreach (var e in events)
                if (e.parameter == name && e.value == value) timers.Add(new Timer { ev = e, next = e.delay, frame = EngineLoop.FrameCount });
        }

        /// <summary>Stand-in extra: when the int parameter changes to value, method is called on this object
        /// (every script having it) after delay seconds of scaled time, then every repeat seconds (0 = once).</summary>
        public void AddEvent(string parameter, int value, string method, float delay = 0f, float repeat = 0f) =>
            events.Add(new AnimEvent { parameter = parameter, value = value, method = method, delay = delay, repeat = repeat });

        // Disabling an animator (or its object) resets it: parameters back to defaults, pending events dropped.
        internal void Rebind() { ints.Clear(); timers.Clear(); }

        internal static void TickEvents()
        {
            foreach (var a in World.animators.ToArray())
            {
                if (a.timers.Count == 0 || a.destroyed || !a.enabledFlag || !a.go.InScene || !a.go.activeInHierarchy) continue;
                foreach (var t in a.timers.ToArray())
                {
                    if (!a.timers.Contains(t)) continue;
                    if (t.frame != EngineLoop.FrameCount) t.elapsed += Time.deltaTime * a.speed; // the clip starts at 0 this frame
                    if (t.elapsed < t.next - 1e-6f) continue;
                    if (t.ev.repeat > 0f) t.next += t.ev.repeat;
                    else a.timers.Remove(t);
                    if (Messages.SendToAll(a.go, t.ev.method) == 0)
                        Debug.LogWarning("AnimationEvent '" + t.ev.method + "' has no receiver on " + a.go.name);
                    if (a.destroyed || !a.go.activeInHierarchy) break;
                }
            }
        }

        internal override void OnCloned(Component source)
        {
            var a = (Animator)source;
            ints = new Dictionary<string, int>(a.ints);
            events = new List<AnimEvent>(a.events);
        }
    }
}
