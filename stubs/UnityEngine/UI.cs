// Stand-in for Unity's UI: UnityEngine.Events (UnityEvent, UnityAction), UnityEngine.EventSystems
// (EventSystem, PointerEventData, RaycastResult, IPointerDownHandler) and UnityEngine.UI (Graphic,
// Image, Text, Button, ScrollRect, GraphicRaycaster). Nothing is drawn; positions are world units.
// Host API:
//   UnityEvent.AddPersistentListener(Object target, string method): a listener wired "in the scene";
//     unlike AddListener it is copied by Instantiate (its target remapped into the copy) and
//     survives RemoveAllListeners, as Unity's persistent calls do.
//   ScrollRect layout: the active children of `content`, in sibling order, sit left to right at
//     local x = i * itemWidth (default 200, y 0). Setting horizontalNormalizedPosition p (clamped
//     0..1) moves the content so child i is at world x = scrollRect.x + (i - p*(n-1)) * itemWidth *
//     |content lossy scale x| (y = scrollRect.y), then raises onValueChanged((p, 0)). So a pointer
//     placed at the ScrollRect's own position points at child round(p*(n-1)). Layout also runs every frame.
//   GraphicRaycaster.Raycast: the active, enabled Graphics with raycastTarget in the raycaster's own
//     object and its children whose rect contains the point: -w/2 <= dx < w/2 and |dy| <= h/2, with
//     (w, h) = RectTransform.sizeDelta (100 x 100 by default) times |lossy scale|, dx/dy measured from
//     the graphic's world position. Results come in hierarchy order.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });

        protected void InvokePersistent(object[] args)
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (!Object.Alive(call.target)) continue;
                var m = Engine.FindMethod(call.target.GetType(), call.methodName, args.Length) ?? Engine.FindMethod(call.target.GetType(), call.methodName, 0);
                if (m == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                m.Invoke(call.target, System.Reflection.BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            InvokePersistent(Array.Empty<object>());
            foreach (var call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] private float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public Vector2 velocity;
        /// <summary>Stand-in layout: the width of one list entry.</summary>
        public float itemWidth = 200f;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        [SerializeField] private float normalized;

        public float horizontalNormalizedPosition
        {
            get => normalized;
            set
            {
                normalized = Mathf.Clamp01(value);
                Layout();
                onValueChanged.Invoke(new Vector2(normalized, 0));
            }
        }

        internal override void EngineStep(float dt) => Layout();

        private void Layout()
        {
            if (content == null) return;
            var items = new List<Transform>();
            foreach (var child in content.children)
                if (child.gameObject.activeSelf) items.Add(child);
            for (int i = 0; i < items.Count; i++)
                items[i].localPosition = new Vector3(i * itemWidth, 0, items[i].localPosition.z);
            float span = Math.Max(0, items.Count - 1) * itemWidth * Math.Abs(content.lossyScale.x);
            var p = transform.position;
            content.position = new Vector3(p.x - normalized * span, p.y, content.position.z);
        }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            foreach (var g in GetComponentsInChildren<Graphic>())
            {
                if (!g.isActiveAndEnabled || !g.raycastTarget) continue;
                var rt = g.transform as RectTransform;
                Vector2 size = rt != null ? rt.sizeDelta : new Vector2(100, 100);
                Vector3 scale = g.transform.lossyScale, pos = g.transform.position;
                float w = size.x * Math.Abs(scale.x), h = size.y * Math.Abs(scale.y);
                float dx = eventData.position.x - pos.x, dy = eventData.position.y - pos.y;
                if (dx >= -w / 2 && dx < w / 2 && Math.Abs(dy) <= h / 2)
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}
