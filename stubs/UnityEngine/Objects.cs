// Stand-in for the Unity engine (UnityEngine): Object (fake null, Instantiate, Destroy), GameObject, Component,
// Behaviour and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class Object
    {
        static int nextId;
        internal bool destroyed;
        internal int id = ++nextId;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => id;

        internal static bool Alive(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            return la && lb ? ReferenceEquals(a, b) : la == lb;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal virtual Object CloneAsset() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Clone(original, null, false, (position, rotation));

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!Alive(obj)) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of " + obj.name); return; }
            if (t > 0f) World.delayedDestroys.Add((obj, Time.scaledTime + t));
            else World.pendingDestroys.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.tr.par != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects: " + go.name); return; }
            go.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in World.objects)
                if (!go.destroyed && go.activeInHierarchy && go.InScene)
                    foreach (var c in go.comps) if (c is T t && !c.destroyed) return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in World.objects)
                if (!go.destroyed && go.activeInHierarchy && go.InScene)
                    foreach (var c in go.comps) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true, dontDestroy;
        string tagName = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            World.objects.Add(this);
        }

        /// <summary>Stand-in extra: a prefab root (and its descendants) stays outside the running scene.</summary>
        public bool IsPrefab { get; set; }
        internal bool InScene
        {
            get { for (var t = tr; t != null; t = t.par) if (t.go.IsPrefab) return false; return true; }
        }

        public Transform transform => tr;
        /// <summary>
        /// Any string is accepted as a tag here, and null becomes Untagged. Unity throws when a tag
        /// is set that is not defined in the tag manager.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        /// <summary>
        /// Any integer is kept as the layer in this stub. Unity accepts only 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get { for (var t = tr; t != null; t = t.par) if (!t.go.activeSelfFlag) return false; return true; }
        }
        public bool CompareTag(string t) => tagName == t;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            activeSelfFlag = value;
            if (!value)
            {
                foreach (var c in GetComponentsInChildren<Collider>(true)) c.epoch++;
                foreach (var a in GetComponentsInChildren<Animator>(true)) a.Rebind();
            }
            Life.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == typeof(RectTransform)) return tr as RectTransform ?? tr.ReplaceWithRect();
            var c = AddRaw(type);
            if (c is MonoBehaviour mb) Life.Refresh(mb);
            return c;
        }
        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            World.Register(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in comps) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in tr.kids.ToArray())
            {
                var found = child.go.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (var go in Life.Subtree(this))
                if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }
        /// <summary>
        /// This stub checks every ancestor whether or not it is active. Unity's
        /// GetComponentInParent without includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.par)
            {
                var found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            foreach (var go in World.objects)
                if (!go.destroyed && go.name == name && go.InScene && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go?.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        // Called on a fresh clone after its fields were copied from the source (Instantiate).
        internal virtual void OnCloned(Component source) { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) Life.Refresh(mb);
                else if (!value && this is Animator a) a.Rebind();
            }
        }
    }
}
