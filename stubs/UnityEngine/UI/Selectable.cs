// Stands in for the Unity engine: Selectable, a UI control that can be made non-interactable, selected, and navigated from.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// Unity also returns false when a parent CanvasGroup blocks interaction; this stub checks
        /// only the flag.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return interactable;
        }

        public virtual Selectable FindSelectableOnLeft()
        {
            return FindSelectable(Vector3.left);
        }

        public virtual Selectable FindSelectableOnRight()
        {
            return FindSelectable(Vector3.right);
        }

        public virtual Selectable FindSelectableOnDown()
        {
            return FindSelectable(Vector3.down);
        }

        public virtual void Select()
        {
            if (EventSystem.current == null)
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        // Of the active interactable selectables lying in the direction from this one's edge, the one
        // most in line with the direction and nearest.
        private Selectable FindSelectable(Vector3 dir)
        {
            // Edge and centre points are added to world positions without rotation or scale, and
            // navigation modes are ignored; Unity uses TransformPoint and the navigation settings.
            Vector3 from = transform.position + (Vector3)EdgePoint(transform as RectTransform, dir);
            float maxScore = float.NegativeInfinity;
            Selectable best = null;
            foreach (Selectable sel in FindObjectsOfType<Selectable>())
            {
                if (sel == this || !sel.IsActive() || !sel.IsInteractable())
                {
                    continue;
                }
                RectTransform selRect = sel.transform as RectTransform;
                Vector3 selCenter = selRect != null ? (Vector3)selRect.rect.center : Vector3.zero;
                Vector3 toSel = sel.transform.position + selCenter - from;
                float dot = Vector3.Dot(dir, toSel);
                if (dot <= 0f)
                {
                    continue;
                }
                float score = dot / toSel.sqrMagnitude;
                if (score > maxScore)
                {
                    maxScore = score;
                    best = sel;
                }
            }
            return best;
        }

        private static Vector2 EdgePoint(RectTransform rect, Vector2 dir)
        {
            if (rect == null)
            {
                return Vector2.zero;
            }
            Rect r = rect.rect;
            return new Vector2(r.center.x + r.width * dir.x * 0.5f, r.center.y + r.height * dir.y * 0.5f);
        }
    }
}
