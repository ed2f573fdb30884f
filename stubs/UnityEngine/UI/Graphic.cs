// Stands in for the Unity engine: Graphic, a UI element drawn in a colour with a material on a rectangle.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material defaultMaterial;

        private Material materialValue;
        private Color colorValue = Color.white;

        public bool raycastTarget = true;

        // The material UI elements share when none of their own is set.
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (defaultMaterial == null)
                {
                    defaultMaterial = new Material("Default UI Material");
                }
                return defaultMaterial;
            }
        }

        public virtual Color color
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        // Setting null goes back to the default material.
        public virtual Material material
        {
            get { return materialValue != null ? materialValue : defaultGraphicMaterial; }
            set { materialValue = value; }
        }

        // The material the element is drawn with.
        public virtual Material materialForRendering
        {
            get { return material; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }
}
