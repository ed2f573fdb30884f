// Stands in for the Unity engine: SpriteRenderer, drawing a sprite.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        // The sprite's box scaled by the object's scale and placed at its position.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = sprite.bounds;
                Vector3 scale = transform.localScale;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    scale = Vector3.Scale(scale, t.localScale);
                }
                Vector3 center = transform.position + Vector3.Scale(local.center, scale);
                Vector3 size = Vector3.Scale(local.size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return new Bounds(center, size);
            }
        }
    }
}
