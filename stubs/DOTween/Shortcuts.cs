// Stand-in for DOTween (DG.Tweening): the shortcut extensions the game calls (DOMove, DOScale, DOFade, DOKill...).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener T(object target, float d, Action init, Action<float> set) => DOTween.Add(new Tweener(target, d, init, set));
        static float L(float a, float b, float f) => a + (b - a) * f;
        static Color L(Color a, Color b, float f) => new Color(L(a.r, b.r, f), L(a.g, b.g, f), L(a.b, b.b, f), L(a.a, b.a, f));

        static Tweener F(object target, float d, Func<float> get, Action<float> set, float end)
        { float s = 0; return T(target, d, () => s = get(), f => set(L(s, end, f))); }
        static Tweener V(object target, float d, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        { Vector3 s = default; return T(target, d, () => s = get(), f => set(s + (end - s) * f)); }
        static Tweener C(object target, float d, Func<Color> get, Action<Color> set, Color end)
        { Color s = default; return T(target, d, () => s = get(), f => set(L(s, end, f))); }
        static Tweener A(object target, float d, Func<Color> get, Action<Color> set, float end) =>
            F(target, d, () => get().a, a => { Color c = get(); c.a = a; set(c); }, end);

        // Decaying oscillation: vibrato half-swings; elasticity scales the swings back past the start.
        static Vector3 Punch(Vector3 p, float f, int vibrato, float elasticity)
        {
            float s = MathF.Sin(MathF.PI * vibrato * f);
            if (s < 0) s *= elasticity;
            return p * (s * (1 - f));
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float d) => V(t, d, () => t.position, v => t.position = v, end);
        public static Tweener DOMoveX(this Transform t, float end, float d) =>
            F(t, d, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, end);
        public static Tweener DOMoveY(this Transform t, float end, float d) =>
            F(t, d, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, end);
        public static Tweener DOMoveZ(this Transform t, float end, float d) =>
            F(t, d, () => t.position.z, z => { Vector3 p = t.position; p.z = z; t.position = p; }, end);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d) =>
            F(t, d, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, end);

        public static Tweener DOScale(this Transform t, Vector3 end, float d) => V(t, d, () => t.localScale, v => t.localScale = v, end);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);

        // Fast: shortest way to the end rotation; FastBeyond360: Euler angles tweened as given (full turns kept);
        // LocalAxisAdd: end is added around the object's own axes.
        public static Tweener DORotate(this Transform t, Vector3 end, float d, RotateMode mode = RotateMode.Fast)
        {
            Quaternion q = default; Vector3 s = default;
            return T(t, d, () => { q = t.rotation; s = t.eulerAngles; }, f => t.rotation =
                mode == RotateMode.Fast ? Quaternion.Slerp(q, Quaternion.Euler(end), f)
                : mode == RotateMode.LocalAxisAdd ? q * Quaternion.Euler(end * f)
                : Quaternion.Euler(s + (end - s) * f));
        }

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1f)
        { Vector3 s = default; return T(t, d, () => s = t.localScale, f => t.localScale = s + Punch(punch, f, vibrato, elasticity)); }
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1f)
        { Quaternion s = default; return T(t, d, () => s = t.localRotation, f => t.localRotation = s * Quaternion.Euler(Punch(punch, f, vibrato, elasticity))); }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float d)
        { Vector2 s = default; return T(t, d, () => s = t.anchoredPosition, f => t.anchoredPosition = s + (end - s) * f); }
        public static Tweener DOAnchorPosX(this RectTransform t, float end, float d) =>
            F(t, d, () => t.anchoredPosition.x, x => { Vector2 p = t.anchoredPosition; p.x = x; t.anchoredPosition = p; }, end);

        public static Tweener DOFieldOfView(this Camera c, float end, float d) => F(c, d, () => c.fieldOfView, v => c.fieldOfView = v, end);

        public static Tweener DOFade(this Image g, float end, float d) => A(g, d, () => g.color, c => g.color = c, end);
        public static Tweener DOFade(this Text g, float end, float d) => A(g, d, () => g.color, c => g.color = c, end);
        public static Tweener DOColor(this Image g, Color end, float d) => C(g, d, () => g.color, c => g.color = c, end);
        public static Tweener DOFillAmount(this Image g, float end, float d) =>
            F(g, d, () => g.fillAmount, v => g.fillAmount = v, Math.Clamp(end, 0f, 1f));

        public static Tweener DOColor(this Material m, Color end, float d) => C(m, d, () => m.color, c => m.color = c, end);
        public static Tweener DOColor(this Material m, Color end, string property, float d) =>
            C(m, d, () => m.GetColor(property), c => m.SetColor(property, c), end);
        public static Tweener DOFade(this Material m, float end, float d) => A(m, d, () => m.color, c => m.color = c, end);
        public static Tweener DOFloat(this Material m, float end, string property, float d) =>
            F(m, d, () => m.GetFloat(property), v => m.SetFloat(property, v), end);

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        public static int DORewind(this Component c) => DOTween.ForTarget(c, t => { t.Rewind(); t.paused = true; });
        public static int DORestart(this Component c) => DOTween.ForTarget(c, t => { t.Rewind(); t.paused = false; });
    }
}
