// Stands in for the Unity engine: Transform, the hierarchy of objects and their position (world = parent's world plus local).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's parent, its ordered children and its local position, rotation and scale,
    /// and works out world values by walking up the parents. Unlike Unity, the world position is
    /// the parent's world position plus the local position, ignoring the parent's rotation and
    /// scale. Also unlike Unity, SetParent with worldPositionStays keeps position and rotation but
    /// not scale. SetParent moves the transform between child lists and gives an unparented object
    /// the scene handle of its old root. It tells FrameDriver when the object's active-in-hierarchy
    /// state flips.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionValue;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentValue != null)
                {
                    t = t.parentValue;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPositionValue : parentValue.position + localPositionValue; }
            set { localPositionValue = parentValue == null ? value : value - parentValue.position; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Conjugate(parentValue.rotation) * value; }
        }

        private static Quaternion Conjugate(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotationValue = localRotationValue * Quaternion.Euler(eulers);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotationValue = localRotationValue * Quaternion.AngleAxis(angle, axis);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue)
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            int handle = root.gameObject.sceneHandle;
            if (parentValue != null)
            {
                parentValue.children.Remove(this);
            }
            parentValue = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else
            {
                go.sceneHandle = handle;
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            bool isActive = go.activeInHierarchy;
            if (wasActive != isActive)
            {
                FrameDriver.HierarchyActiveChanged(go, isActive);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // A path of child names separated by '/'.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            return parentValue == null ? 0 : parentValue.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentValue == null)
            {
                return;
            }
            List<Transform> siblings = parentValue.children;
            siblings.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            if (index > siblings.Count)
            {
                index = siblings.Count;
            }
            siblings.Insert(index, this);
        }

        // Local values copied by Instantiate.
        internal virtual void CopyLocalFrom(Transform other)
        {
            localPositionValue = other.localPositionValue;
            localRotationValue = other.localRotationValue;
            localScaleValue = other.localScaleValue;
        }
    }
}
