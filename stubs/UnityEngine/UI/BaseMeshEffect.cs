// Stands in for the Unity engine: BaseMeshEffect, a component changing the mesh of the Graphic on its object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        private Graphic graphicValue;

        protected Graphic graphic
        {
            get
            {
                if (graphicValue == null)
                {
                    graphicValue = GetComponent<Graphic>();
                }
                return graphicValue;
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
