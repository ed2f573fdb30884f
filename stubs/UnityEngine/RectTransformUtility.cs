// Stands in for the Unity engine: RectTransformUtility, screen points measured against a RectTransform's rectangle.
// With no camera the rectangle is on an overlay canvas, whose world units are screen pixels.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            Vector3 scale = rect.localScale;
            for (Transform t = rect.parent; t != null; t = t.parent)
            {
                scale = Vector3.Scale(scale, t.localScale);
            }
            Vector3 offset = world - rect.position;
            localPoint = new Vector2(offset.x / scale.x, offset.y / scale.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }
    }
}
