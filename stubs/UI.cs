// Stand-in for Unity (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems, TMPro and
// Unity.VisualScripting): the widgets' values and events; the host delivers pointer clicks on UI itself.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class RawImage : Component
    {
        public Texture texture;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Scrollbar : Component
    {
        public float value;
    }

    public class Slider : Component
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>Fires onValueChanged when the value changes, as Unity does.</summary>
        public float value
        {
            get => current;
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    /// <summary>No UI lies under a pointer on the map: the host delivers UI clicks itself.</summary>
    public class EventSystem : Behaviour
    {
        public static EventSystem current => FindAnyObjectByType<EventSystem>();
        public bool IsPointerOverGameObject() => false;
        public void RaycastAll(PointerEventData eventDataPointer, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Component
    {
        string current = "";
        public UnityEvent<string> onSelect = new UnityEvent<string>();
        public UnityEvent<string> onDeselect = new UnityEvent<string>();
        /// <summary>null is stored as an empty string, as TextMesh Pro does.</summary>
        public string text { get => current; set => current = value ?? ""; }
    }
}

namespace Unity.VisualScripting
{
    /// <summary>The scripts import this namespace and call nothing in it.</summary>
    public static class Placeholder { }
}
