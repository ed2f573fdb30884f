// Stands in for the Unity engine: Renderer, what draws an object: whether it is on, its sorting and its material.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material materialValue;

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        // The renderer's own material: made on first use, as Unity copies the shared one.
        public Material material
        {
            get
            {
                if (materialValue == null)
                {
                    materialValue = new Material("Default-Material (Instance)");
                }
                return materialValue;
            }
            set { materialValue = value; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }
}
