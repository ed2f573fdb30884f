// Stands in for the Unity engine: VertexHelper, the vertices of a UI element's mesh while mesh effects change them.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();

        public int currentVertCount
        {
            get { return vertices.Count; }
        }

        public void AddVert(UIVertex v)
        {
            vertices.Add(v);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            vertices[i] = vertex;
        }
    }
}
