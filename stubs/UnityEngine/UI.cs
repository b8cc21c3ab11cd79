// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): graphics hold
// their values; Button keeps its onClick listeners; EventSystem keeps the current selection.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Holds UI values only. Unlike Unity's UnityEvent, which also calls persistent listeners set
    /// up in the Inspector, this one calls only listeners added with AddListener.
    /// Graphic.rectTransform is null on an object whose Transform was never replaced, whereas in
    /// Unity a Graphic always has a RectTransform.
    /// </summary>
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneEvent();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
        internal override UnityEventBase CloneEvent()
        {
            var e = (UnityEvent)MemberwiseClone();
            e.calls = new List<UnityAction>(calls);
            return e;
        }
    }

}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
