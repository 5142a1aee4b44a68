// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, sibling order, positions and UI sizes.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        [SerializeField] internal Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
            set { m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            // Rotation and lossyScale are applied one after the other here, so under a rotated
            // parent with unequal scale this can differ from Unity, whose full matrix can also
            // skew.
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude > 1e-5f)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Moves this object under parent (null: the scene root), last among its siblings. A change of
        /// active state runs OnEnable or OnDisable, and the scripts hear OnTransformParentChanged.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform)
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            bool sceneMember = root.gameObject.inScene;

            Detach();
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else
            {
                gameObject.inScene = sceneMember;
                if (sceneMember)
                {
                    EngineLoop.AddRoot(gameObject);
                }
            }
            // Only position and rotation are restored in this stub; Unity's SetParent with
            // worldPositionStays also adjusts localScale to keep the world scale.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }

            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive)
            {
                Lifecycle.Activate(gameObject);
            }
            else if (wasActive && !isActive)
            {
                Lifecycle.Deactivate(gameObject);
            }
            Lifecycle.SendToHierarchy(gameObject, "OnTransformParentChanged");
        }

        internal void Detach()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
            else
            {
                EngineLoop.RemoveRoot(gameObject);
            }
        }

        List<Transform> Siblings
        {
            get { return parentTransform != null ? parentTransform.children : null; }
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            // A root object keeps its place in this stub, while in Unity SetSiblingIndex also
            // reorders a scene's root objects.
            if (siblings == null)
            {
                return;
            }
            siblings.Remove(this);
            index = index < 0 ? 0 : index > siblings.Count ? siblings.Count : index;
            siblings.Insert(index, this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>
        /// A child by name, or a path of names such as "Top/Button_Back"; inactive children count.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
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

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// Every object here carries a RectTransform. Anchors sit at the parent's centre, so the anchored
    /// position is the local position and rect is sizeDelta around the pivot at the centre.
    /// </summary>
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        [SerializeField] internal Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Rect rect
        {
            get { return new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y); }
        }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - m_SizeDelta * 0.5f; }
            set { SetOffsets(value, offsetMax); }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + m_SizeDelta * 0.5f; }
            set { SetOffsets(offsetMin, value); }
        }

        void SetOffsets(Vector2 min, Vector2 max)
        {
            m_SizeDelta = max - min;
            anchoredPosition = (min + max) * 0.5f;
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
            {
                m_SizeDelta.x = size;
            }
            else
            {
                m_SizeDelta.y = size;
            }
        }
    }

    public enum Space
    {
        World,
        Self
    }
}
