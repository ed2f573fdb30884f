// Stands in for the IsoTools plug-in: an object placed on the isometric grid by its iso position and size.
using UnityEngine;

namespace IsoTools
{
    /// <summary>
    /// Setting the iso position moves the transform to the matching world point (its depth kept).
    /// </summary>
    public class IsoObject : MonoBehaviour
    {
        [SerializeField]
        Vector3 isoPosition = Vector3.zero;
        [SerializeField]
        Vector3 isoSize = Vector3.one;

        public Vector3 position
        {
            get
            {
                return isoPosition;
            }
            set
            {
                isoPosition = value;
                Vector2 screen = IsoWorld.Instance.IsoToScreen(value);
                transform.position = new Vector3(screen.x, screen.y, transform.position.z);
            }
        }

        public float positionX
        {
            get { return isoPosition.x; }
            set { position = new Vector3(value, isoPosition.y, isoPosition.z); }
        }

        public float positionY
        {
            get { return isoPosition.y; }
            set { position = new Vector3(isoPosition.x, value, isoPosition.z); }
        }

        public float positionZ
        {
            get { return isoPosition.z; }
            set { position = new Vector3(isoPosition.x, isoPosition.y, value); }
        }

        public Vector3 size
        {
            get { return isoSize; }
            set { isoSize = value; }
        }

        public float sizeX
        {
            get { return isoSize.x; }
        }
    }
}
