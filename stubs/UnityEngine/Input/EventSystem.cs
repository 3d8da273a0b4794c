// Stand-in for UnityEngine.EventSystems (uGUI): EventSystem with a pointer input module and a graphic raycaster in
// one: each frame the current EventSystem raycasts the touch/mouse against the UI (active, enabled Graphics with
// raycastTarget under enabled Canvases, not under a CanvasGroup that blocks no raycasts; higher sortingOrder, then
// later in the hierarchy, on top) and sends a click to the IPointerClickHandler pressed and released on.
using System.Collections.Generic;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject pressed;

        /// <summary>The first enabled EventSystem. Scenes built without one get a hidden one, as every UI scene has one.</summary>
        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                if (systems.Count == 0) Engine.CreateHidden("EventSystem", typeof(EventSystem));
                return systems.Count > 0 ? systems[0] : null;
            }
        }

        /// <summary>Whether the pointer (the mouse, which touches move too) is over a UI object that takes raycasts.</summary>
        public bool IsPointerOverGameObject() => RaycastUI(Input.mousePosition) != null;

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        void OnDisable() => systems.Remove(this);

        void Update()
        {
            if (current != this) return;
            bool down, up;
            Vector2 position;
            if (Input.touchCount > 0)
            {
                Touch t = Input.GetTouch(0);
                position = t.position;
                down = t.phase == TouchPhase.Began;
                up = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
            }
            else
            {
                position = Input.mousePosition;
                down = Input.GetMouseButtonDown(0);
                up = Input.GetMouseButtonUp(0);
            }
            if (down)
            {
                pressed = HandlerOf<IPointerClickHandler>(RaycastUI(position));
            }
            if (up)
            {
                GameObject target = pressed;
                pressed = null;
                if (target != null && target == HandlerOf<IPointerClickHandler>(RaycastUI(position)))
                {
                    var data = new PointerEventData(this) { position = position };
                    foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>())
                        if (!(h is Behaviour b) || b.isActiveAndEnabled) h.OnPointerClick(data);
                }
            }
        }

        /// <summary>The object itself or its nearest parent that has a component handling T.</summary>
        static GameObject HandlerOf<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (t.GetComponent<T>() != null) return t.gameObject;
            return null;
        }

        /// <summary>The top UI object under a screen point, or null.</summary>
        internal static GameObject RaycastUI(Vector2 screen)
        {
            GameObject best = null;
            int bestOrder = int.MinValue;
            foreach (GameObject root in Engine.Roots())
                Visit(root.transform, screen, null, true, ref best, ref bestOrder);
            return best;
        }

        static void Visit(Transform t, Vector2 screen, Canvas sorting, bool blocks, ref GameObject best, ref int bestOrder)
        {
            if (!t.gameObject.activeSelf) return;
            Canvas c = t.GetComponent<Canvas>();
            if (c != null)
            {
                if (!c.enabled) return;
                if (sorting == null || c.overrideSorting) sorting = c;
                if (c.isRootCanvas) c.DriveRoot();
            }
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (g != null && g.enabled && !g.blocksRaycasts) blocks = false;
            if (sorting != null && blocks)
            {
                foreach (Graphic gr in t.GetComponents<Graphic>())
                {
                    if (!gr.enabled || !gr.raycastTarget || sorting.sortingOrder < bestOrder) continue;
                    if (gr.transform is RectTransform rt && rt.ScreenRect(sorting.rootCanvas).Contains(screen))
                    {
                        best = gr.gameObject;
                        bestOrder = sorting.sortingOrder;
                    }
                }
            }
            for (int i = 0; i < t.childCount; i++)
                Visit(t.GetChild(i), screen, sorting, blocks, ref best, ref bestOrder);
        }
    }
}
