// Stands in for the Unity engine: ScrollRect, a view scrolled over its content; the normalized positions place the content in the view.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;

        // Held as set while there is no content to place.
        private Vector2 heldPosition;

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private RectTransform viewRect
        {
            get { return viewport != null ? viewport : transform as RectTransform; }
        }

        // 0 when the content's start lines up with the view's start, 1 when its end lines up with the view's end.
        private float GetNormalizedPosition(int axis)
        {
            if (content == null || viewRect == null)
            {
                return axis == 0 ? heldPosition.x : heldPosition.y;
            }
            float viewMin;
            float viewSize;
            float contentMin;
            float contentSize;
            Measure(axis, out viewMin, out viewSize, out contentMin, out contentSize);
            if (contentSize <= viewSize)
            {
                return viewMin > contentMin ? 1f : 0f;
            }
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (content == null || viewRect == null)
            {
                if (axis == 0)
                {
                    heldPosition.x = value;
                }
                else
                {
                    heldPosition.y = value;
                }
                return;
            }
            float viewMin;
            float viewSize;
            float contentMin;
            float contentSize;
            Measure(axis, out viewMin, out viewSize, out contentMin, out contentSize);
            float newContentMin = viewMin - value * (contentSize - viewSize);
            Vector3 p = content.localPosition;
            if (axis == 0)
            {
                p.x += newContentMin - contentMin;
            }
            else
            {
                p.y += newContentMin - contentMin;
            }
            content.localPosition = p;
        }

        private void Measure(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            Rect view = viewRect.rect;
            Rect inner = content.rect;
            // The content's place is the world offset between the two pivots added to local rect
            // edges, so scale and rotation are left out; Unity maps the content's world corners
            // into the view's local space.
            Vector3 offset = content.position - viewRect.position;
            if (axis == 0)
            {
                viewMin = view.x;
                viewSize = view.width;
                contentMin = offset.x + inner.x;
                contentSize = inner.width;
            }
            else
            {
                viewMin = view.y;
                viewSize = view.height;
                contentMin = offset.y + inner.y;
                contentSize = inner.height;
            }
        }
    }
}
