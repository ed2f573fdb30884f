// Stands in for the Unity engine: LayoutGroup, a component working out the layout of its active children inside its padding.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        private readonly List<RectTransform> rectChildrenList = new List<RectTransform>();

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }

        protected RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The active children with a RectTransform, as the last horizontal pass found them.
        protected List<RectTransform> rectChildren
        {
            get { return rectChildrenList; }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
            rectChildrenList.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeInHierarchy)
                {
                    rectChildrenList.Add(child);
                }
            }
        }

        // The layout pass Unity runs before the canvas is drawn, at the end of each frame.
        private void LateUpdate()
        {
            CalculateLayoutInputHorizontal();
        }
    }
}
