// Stands in for the Unity engine: Image, a UI element showing a sprite, filled by an amount from 0 to 1.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        private float fillAmountValue = 1f;

        public Sprite sprite { get; set; }

        public bool preserveAspect { get; set; }

        public float fillAmount
        {
            get { return fillAmountValue; }
            set { fillAmountValue = Mathf.Clamp01(value); }
        }
    }
}
