// Stands in for the Unity engine: UIVertex, one corner of a UI mesh with its colour.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
