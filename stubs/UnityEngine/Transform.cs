// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy and local/world maths) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each transform's local position, rotation and scale with parent and child links, and
    /// works out world values by walking up the parent chain; SetParent keeps world values unless
    /// told otherwise, and ReplaceWithRect swaps in a RectTransform in place. Unlike Unity,
    /// anchoredPosition here ignores anchors and pivot and is simply the local x and y.
    /// </summary>
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = Quaternion.Normalize(value); }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => par == null ? lp : par.TransformPoint(lp);
            set => lp = par == null ? value : par.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => par == null ? lr : par.rotation * lr;
            set => lr = Quaternion.Normalize(par == null ? value : Quaternion.Inverse(par.rotation) * value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return par == null ? v : par.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (par != null) p = par.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (p - lp), ls);
        }
        static Vector3 Div(Vector3 a, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);

        public void Translate(Vector3 t, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * t : t;
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = lr * q;
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Transform parent { get => par; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (t == p) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, par)) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent would make a cycle: " + name); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p == null ? ws : Div(ws, p.lossyScale);
            }
            Life.RefreshTree(go);
        }

        // Re-parents without keeping world values and without messages (clone building).
        internal void Link(Transform p)
        {
            par?.kids.Remove(this);
            par = p;
            p?.kids.Add(this);
        }

        // AddComponent<RectTransform>: the object's Transform is replaced by a RectTransform, as in Unity.
        internal RectTransform ReplaceWithRect()
        {
            var r = new RectTransform { lp = lp, lr = lr, ls = ls, go = go, par = par };
            r.kids.AddRange(kids);
            foreach (var k in kids) k.par = r;
            if (par != null) par.kids[par.kids.IndexOf(this)] = r;
            go.comps[go.comps.IndexOf(this)] = r;
            go.tr = r;
            destroyed = true;
            return r;
        }
    }

    public class RectTransform : Transform
    {
        // Anchors are taken as the parent's centre: the anchored position is the local position.
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
    }
}
