// Stands in for the Unity engine: RectTransform, a Transform with a rectangle of sizeDelta around its pivot
// (anchors and pivot at the centre, so the anchored position is the local position).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        public Rect rect
        {
            get { return new Rect(-0.5f * sizeDeltaValue.x, -0.5f * sizeDeltaValue.y, sizeDeltaValue.x, sizeDeltaValue.y); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        internal override void CopyLocalFrom(Transform other)
        {
            base.CopyLocalFrom(other);
            RectTransform rt = other as RectTransform;
            if (rt != null)
            {
                sizeDeltaValue = rt.sizeDeltaValue;
            }
        }
    }
}
