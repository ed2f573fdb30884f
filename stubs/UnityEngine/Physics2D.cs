// Stands in for the Unity engine: 2D physics queries over the enabled colliders of active objects, and the contacts
// of a physics step.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        private const int IgnoreRaycastLayer = 2;

        // The collider the ray meets first (the front-most, lowest z, among equals); a zero ray tests its origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 delta = direction.normalized * distance;
            RaycastHit2D best = new RaycastHit2D();
            float bestFraction = float.MaxValue;
            foreach (Collider2D c in Colliders())
            {
                float f = c.IntersectSegment(origin, delta);
                if (f < 0f)
                {
                    continue;
                }
                if (f < bestFraction || (f == bestFraction && c.transform.position.z < best.collider.transform.position.z))
                {
                    bestFraction = f;
                    best = new RaycastHit2D(c, origin + delta * f);
                }
            }
            return best;
        }

        internal static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Colliders())
            {
                if (c.OverlapPoint(point))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        // The contacts of a physics step: each two enabled colliders whose shapes overlap, on different bodies and at
        // least one on a Rigidbody2D, are both sent OnCollisionStay2D (the overlap only: no response moves them).
        internal static void SendCollisionStay()
        {
            List<Collider2D> all = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.enabled)
                {
                    all.Add(c);
                }
            }
            List<Rigidbody2D> bodies = all.ConvertAll(c => c.body);
            for (int i = 0; i < all.Count; i++)
            {
                if (bodies[i] == null)
                {
                    continue;
                }
                for (int j = 0; j < all.Count; j++)
                {
                    // A pair of two bodies is met once, from the first of them.
                    if (bodies[j] != bodies[i] && (bodies[j] == null || j > i) && all[i].Overlaps(all[j]))
                    {
                        Send(all[i]);
                        Send(all[j]);
                    }
                }
            }
        }

        private static void Send(Collider2D to)
        {
            Collision2D collision = new Collision2D();
            foreach (Component c in to.gameObject.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && to.gameObject.activeInHierarchy)
                {
                    Messages.Send(mb, "OnCollisionStay2D", collision);
                }
            }
        }

        // Enabled colliders on active objects, except those on the Ignore Raycast layer.
        private static IEnumerable<Collider2D> Colliders()
        {
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.enabled && c.gameObject.layer != IgnoreRaycastLayer)
                {
                    yield return c;
                }
            }
        }
    }

    public struct RaycastHit2D
    {
        private Collider2D hitCollider;
        private Vector2 hitPoint;

        internal RaycastHit2D(Collider2D collider, Vector2 point)
        {
            hitCollider = collider;
            hitPoint = point;
        }

        public Collider2D collider
        {
            get { return hitCollider; }
        }

        public Transform transform
        {
            get { return hitCollider != null ? hitCollider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.hitCollider != null;
        }
    }
}
