// Stands in for the Unity engine: Sprite, a rectangle of a texture with a pivot, measured in world units at 100 pixels per unit.
namespace UnityEngine
{
    public class Sprite : Object
    {
        private const float pixelsPerUnit = 100f;

        private Texture2D textureValue;
        private Rect rect;
        // In pixels from the rectangle's bottom-left corner.
        private Vector2 pivot;

        internal Sprite()
        {
        }

        public Texture2D texture
        {
            get { return textureValue; }
        }

        // The sprite's box in its own space: the pivot sits at the origin.
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                Vector3 center = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        // pivot is relative to the rectangle: (0.5, 0.5) is its centre.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.name = texture != null ? texture.name : "";
            sprite.textureValue = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y);
            return sprite;
        }
    }
}
