// Part of the Unity engine stand-in: Transform and RectTransform (a hierarchy; positions add up, no rotation or scale maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Links parents and children both ways and adds local positions up the chain for world
    /// position; SetParent also re-runs activation when the move changes whether the object is
    /// active in the hierarchy.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Vector3 _localScale = new Vector3(1f, 1f, 1f);

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        // Moving under another parent can change activeInHierarchy, which sends OnEnable/OnDisable.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent)) return;
            GameObject go = _gameObject;
            bool before = go != null && go.activeInHierarchy;
            Vector3 world = position;
            SetParentSilently(parent);
            if (worldPositionStays) position = world;
            bool after = go != null && go.activeInHierarchy;
            if (go == null || before == after) return;
            if (after) Engine.ActivateTree(go);
            else Engine.DeactivateTree(go);
        }

        internal void SetParentSilently(Transform parent)
        {
            if (_parent != null) _parent._children.Remove(this);
            _parent = parent;
            if (parent != null) parent._children.Add(this);
        }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        // Over a copy of the children, so a loop may move or destroy them; destroyed ones are skipped.
        public IEnumerator GetEnumerator()
        {
            foreach (Transform c in _children.ToArray())
            {
                if (!c._destroyed) yield return c;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        // The anchored position is kept as the local position's x and y.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(_localPosition.x, _localPosition.y); }
            set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
        }

        // Setting the lower-left corner keeps the upper-right one.
        public Vector2 offsetMin
        {
            // Write-only in this stub, unlike Unity, where offsetMin can also be read.
            set
            {
                Vector2 max = anchoredPosition + new Vector2(sizeDelta.x * (1f - pivot.x), sizeDelta.y * (1f - pivot.y));
                sizeDelta = max - value;
                anchoredPosition = value + new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
            }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
        }
    }
}
