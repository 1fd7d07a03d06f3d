// Stand-in for uGUI's EventSystem, pointer event data and handler interfaces (UnityEngine.EventSystems): touches are hit-tested against raycast-target graphics and sent to handlers as the standalone input module does.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        readonly EventSystem m_EventSystem;

        /// <summary>
        /// The event system is stored but nothing exposes it. Unity's event data also offers Use,
        /// used and selectedObject.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        const float DragThreshold = 10f;
        static readonly Dictionary<int, PointerEventData> s_Pointers = new Dictionary<int, PointerEventData>();
        // Set by Player.Tap: the presses of those frames go to this object instead of a hit test.
        internal static bool s_Forcing;
        internal static GameObject s_ForcedTarget;

        GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get
            {
                foreach (var go in Player.ActiveObjects())
                    foreach (var es in go.GetComponents<EventSystem>())
                        if (es.enabled)
                            return es;
                return null;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected != null ? m_CurrentSelected : null; }
        }

        /// <summary>
        /// The value is only stored. Unity also sends deselect to the old object and select to the
        /// new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        // The pointer is the mouse, which follows the first finger.
        public bool IsPointerOverGameObject()
        {
            var p = Input.mousePosition;
            return Raycast(new Vector2(p.x, p.y)) != null;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            if (pointerId < 0)
                return IsPointerOverGameObject();
            foreach (var t in Input.touches)
                if (t.fingerId == pointerId)
                    return Raycast(t.position) != null;
            return false;
        }

        // The topmost (latest drawn) active, enabled raycast-target graphic under a screen point, inside a Canvas and its masks.
        internal static GameObject Raycast(Vector2 point)
        {
            GameObject top = null;
            foreach (var go in Player.ActiveObjects())
                foreach (var g in go.GetComponents<Graphic>())
                    if (Hits(g, point))
                    {
                        top = go;
                        break;
                    }
            return top;
        }

        static bool Hits(Graphic g, Vector2 point)
        {
            if (!g.enabled || !g.raycastTarget || g.rectTransform == null)
                return false;
            // Graphics turned away from the viewer are skipped, as GraphicRaycaster does by default.
            if ((g.transform.rotation * new Vector3(0, 0, 1)).z <= 0)
                return false;
            if (!Contains(g.rectTransform, point))
                return false;
            bool inCanvas = false;
            for (var t = g.transform; t != null; t = t.parent)
            {
                foreach (var mask in t.gameObject.GetComponents<Mask>())
                    if (mask.enabled && mask.rectTransform != null && !Contains(mask.rectTransform, point))
                        return false;
                foreach (var canvas in t.gameObject.GetComponents<Canvas>())
                    inCanvas |= canvas.enabled;
            }
            return inCanvas;
        }

        static bool Contains(RectTransform rt, Vector2 p)
        {
            var c = new Vector3[4];
            rt.GetWorldCorners(c);
            int sign = 0;
            for (int i = 0; i < 4; i++)
            {
                var a = c[i];
                var b = c[(i + 1) % 4];
                float cross = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
                int s = cross > 0 ? 1 : cross < 0 ? -1 : 0;
                if (s == 0)
                    continue;
                if (sign != 0 && s != sign)
                    return false;
                sign = s;
            }
            return sign != 0;
        }

        static bool Live(MonoBehaviour mb)
        {
            return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        // The object itself or its nearest ancestor that has an enabled handler of type T.
        static GameObject GetEventHandler<T>(GameObject go) where T : class
        {
            if (go == null)
                return null;
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var mb in t.gameObject.GetComponents<MonoBehaviour>())
                    if (mb is T && Live(mb))
                        return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : class
        {
            if (go == null)
                return;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                var handler = mb as T;
                if (handler == null || !Live(mb))
                    continue;
                try
                {
                    call(handler, data);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // Called by the frame loop after Input.BeginFrame: presses, drags and releases of this frame's touches.
        internal static void ProcessFrame()
        {
            var es = current;
            if (es == null)
                return;
            foreach (var touch in Input.touches)
            {
                var over = s_Forcing ? (s_ForcedTarget != null ? s_ForcedTarget : null) : Raycast(touch.position);
                PointerEventData data;
                if (touch.phase == TouchPhase.Began)
                {
                    data = new PointerEventData(es) { pointerId = touch.fingerId, position = touch.position, pressPosition = touch.position, eligibleForClick = true };
                    s_Pointers[touch.fingerId] = data;
                    // A press outside the current selection clears it.
                    if (GetEventHandler<Selectable>(over) != es.currentSelectedGameObject)
                        es.SetSelectedGameObject(null);
                    var pressed = GetEventHandler<IPointerDownHandler>(over);
                    Execute<IPointerDownHandler>(pressed, data, (h, d) => h.OnPointerDown(d));
                    data.pointerPress = pressed != null ? pressed : GetEventHandler<IPointerClickHandler>(over);
                    data.pointerDrag = GetEventHandler<IDragHandler>(over);
                }
                else if (!s_Pointers.TryGetValue(touch.fingerId, out data))
                {
                    continue;
                }
                data.position = touch.position;
                data.delta = touch.deltaPosition;
                // A release sends only up and click here. Unity also sends OnEndDrag and OnDrop,
                // which have no interfaces in this stub.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    s_Pointers.Remove(touch.fingerId);
                    Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
                    var clickHandler = GetEventHandler<IPointerClickHandler>(over);
                    if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                        Execute<IPointerClickHandler>(data.pointerPress, data, (h, d) => h.OnPointerClick(d));
                    continue;
                }
                if (data.pointerDrag == null || (data.delta.x == 0 && data.delta.y == 0))
                    continue;
                // Crossing the threshold just starts dragging. Unity first sends OnBeginDrag,
                // which has no interface here.
                if (!data.dragging)
                {
                    float dx = data.position.x - data.pressPosition.x, dy = data.position.y - data.pressPosition.y;
                    data.dragging = dx * dx + dy * dy >= DragThreshold * DragThreshold;
                }
                if (!data.dragging)
                    continue;
                if (data.pointerPress != data.pointerDrag)
                {
                    Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                }
                Execute<IDragHandler>(data.pointerDrag, data, (h, d) => h.OnDrag(d));
            }
        }
    }
}
