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
            // A value that is not yet in the list is inserted, so even a disabled EventSystem
            // becomes current. UGUI only moves a system that is already registered to the front.
            set { if (value != null) { systems.Remove(value); systems.Insert(0, value); } }
        }

        [SerializeField] GameObject m_FirstSelected;
        GameObject selected;

        public bool alreadySelecting { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, null);
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // Only the reference is stored, and no select or deselect handlers are called. UGUI
            // notifies the old and new objects.
            if (alreadySelecting) return;
            alreadySelecting = true;
            this.selected = selected;
            alreadySelecting = false;
        }

        /// <summary>Whether the pointer is over UI (set by the host through Stand_In.Pointer).</summary>
        public bool IsPointerOverGameObject() => Stand_In.pointer_Over_UI;

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        void OnDisable() => systems.Remove(this);
        void Start() { if (m_FirstSelected != null && selected == null) SetSelectedGameObject(m_FirstSelected); }
    }

    public class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentInputModule_System = eventSystem; }
        internal EventSystem currentInputModule_System;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        /// <summary>
        /// This property has no setter, so it always stays Left. UGUI lets callers set it.
        /// </summary>
        public InputButton button { get; }
        public int clickCount { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
}
