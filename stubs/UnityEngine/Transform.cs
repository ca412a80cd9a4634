// Stand-in for the Unity engine: the Transform hierarchy (parent, children, sibling order) with positions as plain values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        /// <summary>
        /// This stub only lets you read the parent; in Unity it can also be set.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t._parent != null)
                {
                    t = t._parent;
                }
                return t;
            }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(_children).GetEnumerator();
        }

        public int GetSiblingIndex()
        {
            // Root transforms report 0 in this stub; in Unity they report their place among the
            // scene's root objects.
            return _parent == null ? 0 : _parent._children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // This stub leaves a root transform where it is, while Unity reorders the scene's root
            // objects.
            if (_parent == null)
            {
                return;
            }
            var siblings = _parent._children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t._parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>With worldPositionStays the world position and rotation are kept, else the local ones.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent || (parent != null && parent.IsChildOf(this)))
            {
                return;
            }
            var worldPosition = position;
            var worldRotation = rotation;
            Attach(parent);
            // Only the world position and rotation are carried over, so a scaled parent changes
            // the object's world scale here; Unity also keeps the world scale.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.RefreshActivation(_gameObject);
        }

        internal void Attach(Transform parent)
        {
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
        }

        internal Transform ReplaceWith(Transform replacement)
        {
            replacement._gameObject = _gameObject;
            replacement._parent = _parent;
            if (_parent != null)
            {
                _parent._children[_parent._children.IndexOf(this)] = replacement;
            }
            replacement._children.AddRange(_children);
            foreach (var child in _children)
            {
                child._parent = replacement;
            }
            replacement.m_LocalPosition = m_LocalPosition;
            replacement.m_LocalRotation = m_LocalRotation;
            replacement.m_LocalScale = m_LocalScale;
            _destroyed = true;
            return replacement;
        }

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

        public Vector3 position
        {
            get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return _parent == null ? local : _parent.localToWorldMatrix * local;
            }
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            var p = m_LocalRotation * Vector3.Scale(point, m_LocalScale) + m_LocalPosition;
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = Quaternion.Inverse(m_LocalRotation) * ((_parent == null ? point : _parent.InverseTransformPoint(point)) - m_LocalPosition);
            return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchoredPosition;
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// In this stub it is stored apart from localPosition, so it moves neither position nor the
        /// world corners. In Unity it sets the local position relative to the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        /// <summary>
        /// This stub only lets you read the pivot; in Unity it can also be set.
        /// </summary>
        public Vector2 pivot
        {
            get { return m_Pivot; }
        }

        /// <summary>The parent rect's size between the anchors plus sizeDelta, placed around the pivot.</summary>
        public Rect rect
        {
            get
            {
                var size = m_SizeDelta;
                if (parent is RectTransform p)
                {
                    var parentSize = p.rect.size;
                    size += new Vector2(parentSize.x * (m_AnchorMax.x - m_AnchorMin.x), parentSize.y * (m_AnchorMax.y - m_AnchorMin.y));
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }
    }
}
