// Stands in for the Unity engine: 2D colliders, answering point, ray and overlap queries by their shape.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        // The offset is in the object's own space: the shape's centre turns with the object.
        internal Vector2 center
        {
            // The offset is not multiplied by the object's scale, and no size, radius or point
            // below is either; Unity scales a collider's shape and offset with its transform.
            get { return (Vector2)(transform.position + transform.rotation * (Vector3)offset); }
        }

        // The body the collider moves with: the Rigidbody2D on its object or the nearest parent.
        internal Rigidbody2D body
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        // Whether the two shapes overlap (a circle by its round, the others by their boxes).
        internal virtual bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D)
            {
                return other.Overlaps(this);
            }
            Vector2 min;
            Vector2 max;
            Vector2 otherMin;
            Vector2 otherMax;
            GetBox(out min, out max);
            other.GetBox(out otherMin, out otherMax);
            return min.x <= otherMax.x && otherMin.x <= max.x && min.y <= otherMax.y && otherMin.y <= max.y;
        }

        // The axis-aligned box around the shape, in world space.
        internal virtual void GetBox(out Vector2 min, out Vector2 max)
        {
            min = center;
            max = center;
        }

        internal virtual bool OverlapPoint(Vector2 point)
        {
            Vector2 min;
            Vector2 max;
            GetBox(out min, out max);
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        // Fraction along origin..origin+delta where the segment first touches the shape, or -1.
        internal virtual float IntersectSegment(Vector2 origin, Vector2 delta)
        {
            Vector2 min;
            Vector2 max;
            GetBox(out min, out max);
            float enter = 0f;
            float exit = 1f;
            if (!Slab(origin.x, delta.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, delta.y, min.y, max.y, ref enter, ref exit))
            {
                return -1f;
            }
            return enter;
        }

        private static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (d == 0f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            if (t1 > t2)
            {
                float t = t1;
                t1 = t2;
                t2 = t;
            }
            enter = Mathf.Max(enter, t1);
            exit = Mathf.Min(exit, t2);
            return enter <= exit;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void GetBox(out Vector2 min, out Vector2 max)
        {
            // The box stays axis-aligned however the object turns, so a rotated box overlaps and
            // is hit as its unrotated self; Unity turns the box with the object.
            min = center - size / 2f;
            max = center + size / 2f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void GetBox(out Vector2 min, out Vector2 max)
        {
            min = center - Vector2.one * radius;
            max = center + Vector2.one * radius;
        }

        internal override bool OverlapPoint(Vector2 point)
        {
            return (point - center).sqrMagnitude <= radius * radius;
        }

        // The other shape's point nearest the centre lies within the radius.
        internal override bool Overlaps(Collider2D other)
        {
            CircleCollider2D circle = other as CircleCollider2D;
            if (circle != null)
            {
                return (circle.center - center).sqrMagnitude <= (radius + circle.radius) * (radius + circle.radius);
            }
            Vector2 min;
            Vector2 max;
            other.GetBox(out min, out max);
            Vector2 nearest = new Vector2(Mathf.Clamp(center.x, min.x, max.x), Mathf.Clamp(center.y, min.y, max.y));
            return (nearest - center).sqrMagnitude <= radius * radius;
        }

        internal override float IntersectSegment(Vector2 origin, Vector2 delta)
        {
            Vector2 m = origin - center;
            float c = m.sqrMagnitude - radius * radius;
            if (c <= 0f)
            {
                return 0f;
            }
            float a = delta.sqrMagnitude;
            float b = Vector2.Dot(m, delta);
            float disc = b * b - a * c;
            if (a == 0f || disc < 0f)
            {
                return -1f;
            }
            float t = (-b - Mathf.Sqrt(disc)) / a;
            return t >= 0f && t <= 1f ? t : -1f;
        }
    }

    // Answers by the box around its points.
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override void GetBox(out Vector2 min, out Vector2 max)
        {
            min = center;
            max = center;
            if (points == null || points.Length == 0)
            {
                return;
            }
            // Points are neither rotated nor scaled, and every query uses only their bounding box;
            // Unity tests the polygon's real outline.
            min = center + points[0];
            max = min;
            foreach (Vector2 p in points)
            {
                Vector2 w = center + p;
                min = new Vector2(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y));
                max = new Vector2(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y));
            }
        }
    }
}
