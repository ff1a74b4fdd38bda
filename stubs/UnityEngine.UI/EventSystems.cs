// Stand-in for Unity's UGUI event system (UnityEngine.EventSystems): UIBehaviour, EventSystem with
// selection, event data and the pointer/drag/select handler interfaces. No raycasting: the host
// reaches handlers through Stand_In.Click.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of every UI component.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => this != null && enabled && gameObject.activeInHierarchy;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init() => Stand_In.On_Reset(systems.Clear);
        /// <summary>The first enabled EventSystem; null when none is enabled.</summary>
        public static EventSystem current
        {
            get => systems.Count > 0 ? systems[0] : null;
            set { if (value != null) { systems.Remove(value); systems.Insert(0, value); } }
        }

        [SerializeField] GameObject m_FirstSelected;
        [SerializeField] bool m_sendNavigationEvents = true;
        GameObject selected;

        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public bool sendNavigationEvents { get => m_sendNavigationEvents; set => m_sendNavigationEvents = value; }
        public GameObject currentSelectedGameObject => selected != null ? selected : null;
        public bool alreadySelecting { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, null);
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting) return;
            alreadySelecting = true;
            this.selected = selected;
            alreadySelecting = false;
        }

        /// <summary>Whether the pointer is over UI (set by the host through Stand_In.Pointer).</summary>
        public bool IsPointerOverGameObject() => Stand_In.pointer_Over_UI;
        public bool IsPointerOverGameObject(int pointerId) => Stand_In.pointer_Over_UI;

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        void OnDisable() => systems.Remove(this);
        void Start() { if (m_FirstSelected != null && selected == null) SetSelectedGameObject(m_FirstSelected); }
    }

    public class AbstractEventData
    {
        public bool used { get; private set; }
        public virtual void Use() => used = true;
        public virtual void Reset() => used = false;
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentInputModule_System = eventSystem; }
        internal EventSystem currentInputModule_System;
        public GameObject selectedObject
        {
            get => currentInputModule_System?.currentSelectedGameObject;
            set => currentInputModule_System?.SetSelectedGameObject(value, this);
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerClick { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
}
