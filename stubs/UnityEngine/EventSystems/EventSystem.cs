// Stands in for the Unity engine: EventSystem, the UI's input hub: the selected object, and the UI elements under a pointer.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        private GameObject selected;

        // The event system enabled last that still exists.
        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[systems.Count - 1] : null;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        protected virtual void OnEnable()
        {
            systems.Remove(this);
            systems.Add(this);
        }

        protected virtual void OnDisable()
        {
            systems.Remove(this);
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            // Only stores the object; Unity also sends OnDeselect to the previous selection and
            // OnSelect to the new one.
            this.selected = selected;
        }

        // Every active raycast-target graphic on an enabled canvas whose rectangle holds the pointer's position,
        // the canvas drawn on top first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<KeyValuePair<int, RaycastResult>> hits = new List<KeyValuePair<int, RaycastResult>>();
            foreach (Graphic graphic in FindObjectsOfType<Graphic>())
            {
                if (!graphic.IsActive() || !graphic.raycastTarget || graphic.rectTransform == null)
                {
                    continue;
                }
                Canvas canvas = graphic.GetComponentInParent<Canvas>();
                if (canvas == null || !canvas.isActiveAndEnabled)
                {
                    continue;
                }
                Camera cam = null;
                if (canvas.renderMode != RenderMode.ScreenSpaceOverlay)
                {
                    cam = canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
                    if (cam == null)
                    {
                        continue;
                    }
                }
                if (!RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, eventData.position, cam))
                {
                    continue;
                }
                RaycastResult result = new RaycastResult();
                result.gameObject = graphic.gameObject;
                hits.Add(new KeyValuePair<int, RaycastResult>(canvas.sortingOrder, result));
            }
            // Ordered by canvas sortingOrder alone, and ties come in no fixed order because
            // List.Sort is unstable; Unity also ranks by sorting layer and graphic depth.
            hits.Sort((a, b) => b.Key.CompareTo(a.Key));
            foreach (KeyValuePair<int, RaycastResult> hit in hits)
            {
                raycastResults.Add(hit.Value);
            }
        }
    }
}
