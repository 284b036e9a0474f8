// Stand-in for UnityEngine.EventSystems: the event system with its module loop and UI hit test,
// the event data, ExecuteEvents dispatch and the handler interfaces. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Dispatches pointer, navigation and selection events to handler components. EventSystem picks
    /// one input module per frame and hit-tests RectTransforms in hierarchy order.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored, unlike Unity, where the data keeps it and uses it
        /// to expose the current module and the selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }

        public bool used { get; private set; }

        public void Use() => used = true;
        public virtual void Reset() => used = false;
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 scrollDelta { get; set; }
        public Vector2 pressPosition { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public List<GameObject> hovered { get; } = new List<GameObject>();
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int depth;
    }

    /// <summary>Sends an event to the handlers on an object, only to active and enabled ones.</summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler => (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static EventFunction<IPointerExitHandler> pointerExitHandler => (h, d) => h.OnPointerExit((PointerEventData)d);
        public static EventFunction<IPointerDownHandler> pointerDownHandler => (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler => (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerClickHandler> pointerClickHandler => (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IBeginDragHandler> beginDragHandler => (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler => (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<IEndDragHandler> endDragHandler => (h, d) => h.OnEndDrag((PointerEventData)d);
        public static EventFunction<IMoveHandler> moveHandler => (h, d) => h.OnMove((AxisEventData)d);
        public static EventFunction<ISubmitHandler> submitHandler => (h, d) => h.OnSubmit(d);
        public static EventFunction<ICancelHandler> cancelHandler => (h, d) => h.OnCancel(d);
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler => (h, d) => h.OnUpdateSelected(d);
        public static EventFunction<ISelectHandler> selectHandler => (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler => (h, d) => h.OnDeselect(d);

        static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler =>
            target == null || !target.activeInHierarchy ? new List<T>()
                : target.components.Where(c => !(c is Behaviour b) || b.enabled).OfType<T>().ToList();

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            // An exception from one handler escapes and skips the remaining handlers, unlike
            // Unity, which logs it and moves on to the next handler.
            foreach (var handler in handlers) functor(handler, eventData);
            return handlers.Count > 0;
        }

        /// <summary>Sends to the first object, from root up through its parents, that handles it.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, eventData, functor);
            return handler;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            }
            return null;
        }
    }

    /// <summary>Reads the engine's Input for a module.</summary>
    public class BaseInput
    {
        public virtual bool GetButtonDown(string buttonName) => Input.GetButtonDown(buttonName);
        public virtual float GetAxisRaw(string axisName) => Input.GetAxisRaw(axisName);
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();
        readonly BaseInput m_Input = new BaseInput();

        public BaseInput input => m_Input;
        protected EventSystem eventSystem => GetComponent<EventSystem>();

        public virtual bool IsModuleSupported() => true;
        public virtual bool ShouldActivateModule() => enabled && gameObject.activeInHierarchy;
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public abstract void Process();

        /// <summary>
        /// This makes a new data object on every call, unlike Unity, where each module reuses one
        /// cached instance and resets it.
        /// </summary>
        protected BaseEventData GetBaseEventData() => new BaseEventData(eventSystem);

        protected AxisEventData GetAxisEventData(float x, float y, float moveDeadZone)
        {
            var data = new AxisEventData(eventSystem) { moveVector = new Vector2(x, y) };
            if (new Vector2(x, y).sqrMagnitude < moveDeadZone * moveDeadZone) data.moveDir = MoveDirection.None;
            else if (Mathf.Abs(x) > Mathf.Abs(y)) data.moveDir = x > 0 ? MoveDirection.Right : MoveDirection.Left;
            else data.moveDir = y > 0 ? MoveDirection.Up : MoveDirection.Down;
            return data;
        }

        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates) =>
            candidates.FirstOrDefault(r => r.gameObject != null);

        /// <summary>Exit goes to the old hovered objects that the new target is not under, enter to
        /// the new ones.</summary>
        protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            if (currentPointerData.pointerEnter == newEnterTarget && newEnterTarget != null) return;
            var newChain = new List<GameObject>();
            for (var t = newEnterTarget != null ? newEnterTarget.transform : null; t != null; t = t.parent) newChain.Add(t.gameObject);
            foreach (var old in currentPointerData.hovered.ToList())
            {
                if (newChain.Contains(old)) continue;
                ExecuteEvents.Execute(old, currentPointerData, ExecuteEvents.pointerExitHandler);
                currentPointerData.hovered.Remove(old);
            }
            foreach (var go in newChain)
            {
                if (currentPointerData.hovered.Contains(go)) continue;
                ExecuteEvents.Execute(go, currentPointerData, ExecuteEvents.pointerEnterHandler);
                currentPointerData.hovered.Add(go);
            }
            currentPointerData.pointerEnter = newEnterTarget;
        }
    }

    public class EventSystem : UIBehaviour
    {
        [SerializeField] private GameObject m_FirstSelected;
        [SerializeField] private bool m_sendNavigationEvents = true;
        private GameObject m_CurrentSelected;

        public static EventSystem current { get; set; }

        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public GameObject currentSelectedGameObject => m_CurrentSelected;
        public bool sendNavigationEvents { get => m_sendNavigationEvents; set => m_sendNavigationEvents = value; }
        public BaseInputModule currentInputModule { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // Nothing guards against a nested call from inside an OnSelect or OnDeselect handler,
            // unlike Unity, which refuses such a call and logs an error.
            if (selected == m_CurrentSelected) return;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
        }

        /// <summary>Active UI graphics whose rectangle holds the pointer, topmost (drawn last) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // All root hierarchies are treated as one draw order, with no canvas, sorting order or
            // raycaster component, unlike Unity, which raycasts through each canvas's raycaster
            // and sorts the results.
            var drawOrder = Engine.objects.Where(g => g.transform.parent == null).SelectMany(Engine.Hierarchy).ToList();
            for (int i = drawOrder.Count - 1; i >= 0; i--)
            {
                var go = drawOrder[i];
                if (go.activeInHierarchy && go.transform is RectTransform rect && rect.Contains(eventData.position)
                    && go.components.OfType<Graphic>().Any(g => g.enabled && g.raycastTarget))
                {
                    raycastResults.Add(new RaycastResult { gameObject = go, depth = i });
                }
            }
        }

        void OnEnable()
        {
            if (current == null) current = this;
        }

        void OnDisable()
        {
            // Only the first system enabled ever becomes current. Disabling it leaves current null
            // even while another system is enabled, unlike Unity, which keeps a list and falls
            // back to the next system.
            if (current == this) current = null;
        }

        /// <summary>The first module that wants to run becomes current (activated that frame);
        /// the current module processes on the frames after.</summary>
        void Update()
        {
            // This runs on every enabled event system, not only the current one as in Unity, so
            // two systems would both process input.
            var modules = GetComponents<BaseInputModule>().Where(m => m.isActiveAndEnabled && m.IsModuleSupported()).ToList();
            bool changed = false;
            foreach (var module in modules)
            {
                if (!module.ShouldActivateModule()) continue;
                if (currentInputModule != module)
                {
                    ChangeModule(module);
                    changed = true;
                }
                break;
            }
            if (currentInputModule == null && modules.Count > 0)
            {
                ChangeModule(modules[0]);
                changed = true;
            }
            if (!changed && currentInputModule != null) currentInputModule.Process();
        }

        void ChangeModule(BaseInputModule module)
        {
            if (currentInputModule != null) currentInputModule.DeactivateModule();
            currentInputModule = module;
            module.ActivateModule();
        }
    }
}
