// Stands in for the Unity engine: the orthographic camera, converting points over Screen's fixed size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        // The camera tagged MainCamera found last, kept (as Unity keeps it) while it stays so.
        private static Camera mainFound;

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                if (mainFound != null && mainFound.enabled && mainFound.gameObject.activeInHierarchy && mainFound.CompareTag("MainCamera"))
                {
                    return mainFound;
                }
                // With no enabled camera tagged MainCamera, this stub falls back to the first
                // enabled camera, while Unity's Camera.main gives null then.
                Camera first = null;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled)
                    {
                        continue;
                    }
                    if (cam.CompareTag("MainCamera"))
                    {
                        mainFound = cam;
                        return cam;
                    }
                    if (first == null)
                    {
                        first = cam;
                    }
                }
                return first;
            }
        }

        private float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // Viewport (0..1, z = distance from the camera) to world.
        private Vector3 ViewportToWorld(Vector3 v)
        {
            Vector3 p = transform.position;
            // The stub always projects orthographically, ignores the camera's rotation and takes
            // its aspect from the whole Screen; Unity honours perspective cameras, the rotation
            // and the camera's own viewport rect.
            return new Vector3(
                p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect,
                p.y + (v.y - 0.5f) * 2f * orthographicSize,
                p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(
                (position.x - p.x) / (2f * orthographicSize * aspect) + 0.5f,
                (position.y - p.y) / (2f * orthographicSize) + 0.5f,
                position.z - p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorld(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }
    }
}
