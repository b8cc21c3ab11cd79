// Stand-in for DOTween (DG.Tweening): tween core (Tween, Tweener, Sequence, eases, loops) and the DOTween manager,
// advanced once per frame by EngineLoop.Step through DOTween.ManualUpdate.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, InQuad, OutQuad, InBack, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool independent, killed, paused, done, started;
        internal double elapsed;
        internal TweenCallback onComplete;

        internal abstract float Span { get; }      // delay + whole play time (its length inside a sequence)
        internal abstract void Goto(double t);     // t = time since the tween began, delay included
        internal abstract void Rewind();
        internal bool TargetDead => target is UnityEngine.Object o && o == null;
        internal void Finish() { done = true; onComplete?.Invoke(); }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && !done && loops > 0) Goto(1e9);
            killed = true;
        }

        internal float Eval(double p)
        {
            float x = (float)p; const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InQuad: return x * x;
                case Ease.InBack: return x * x * ((s + 1) * x - s);
                case Ease.OutBack: x -= 1; return x * x * ((s + 1) * x + s) + 1;
                default: return x * (2 - x);
            }
        }
    }

    // A value tween: init reads the start value when play begins (after the delay), set applies an eased 0..1 fraction.
    public sealed class Tweener : Tween
    {
        readonly float duration;
        readonly Action init;
        readonly Action<float> set;

        internal Tweener(object target, float duration, Action init, Action<float> set)
        { this.target = target; this.duration = duration; this.init = init; this.set = set; }

        internal override float Span => delay + duration * Math.Max(loops, 1);

        internal override void Goto(double t)
        {
            if (done || killed || t < delay - 1e-6) return;
            if (!started) { started = true; init(); }
            double lt = Math.Max(0, t - delay);
            bool yoyo = loopType == LoopType.Yoyo;
            if (duration <= 0 || loops > 0 && lt >= duration * loops - 1e-5)
            {
                set(yoyo && loops % 2 == 0 ? 0f : 1f);
                Finish();
                return;
            }
            int k = (int)(lt / duration);
            double p = lt / duration - k;
            set(Eval(yoyo && k % 2 == 1 ? 1 - p : p));
        }

        internal override void Rewind() { if (started) set(0f); elapsed = 0; done = false; }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(Tween t, float at)> items = new List<(Tween, float)>();
        float total;

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            items.Add((t, total));
            total += t.Span;
            return this;
        }

        internal override float Span => delay + total;

        internal override void Goto(double t)
        {
            if (done || killed || t < delay - 1e-6) return;
            started = true;
            double lt = t - delay;
            bool end = lt >= total - 1e-5;
            foreach (var (c, at) in items)
            {
                if (killed) return;
                if (lt < at && !end) break;
                if (c.TargetDead) { Kill(); return; }
                c.Goto(end ? 1e9 : lt - at);
            }
            if (end && !killed) Finish();
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--) items[i].t.Rewind();
            elapsed = 0; done = false;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween { active.Add(t); return t; }

        public static Sequence Sequence() => Add(new Sequence());

        // Called by EngineLoop.Step once per frame. Tweens created during this call start on the next one;
        // a throwing callback/setter is logged and its tween killed, the others still run.
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // Every active tween is advanced here, unlike DOTween, whose ManualUpdate advances
            // only tweens set to UpdateType.Manual.
            foreach (var t in active.ToArray())
            {
                if (t.killed || t.paused) continue;
                if (t.TargetDead) { t.killed = true; continue; }
                t.elapsed += t.independent ? unscaledDeltaTime : deltaTime;
                try { t.Goto(t.elapsed); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); t.killed = true; }
                if (t.done) t.killed = true;
            }
            active.RemoveAll(t => t.killed);
        }

        /// <summary>
        /// The destroy argument is ignored here; in DOTween, true also destroys its manager object
        /// and resets its initialization and default settings.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            foreach (var t in active) t.killed = true;
            active.Clear();
        }

        public static int Kill(object target, bool complete = false) => ForTarget(target, t => t.Kill(complete));

        internal static int ForTarget(object target, Action<Tween> a)
        {
            int n = 0;
            foreach (var t in active.ToArray())
                if (!t.killed && t.target == target) { a(t); n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
    }
}
