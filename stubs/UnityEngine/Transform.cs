// Part of the Unity engine stand-in: Transform and RectTransform (a hierarchy; positions add up, no rotation or scale maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localEuler;
        internal Vector3 _localScale = Vector3.one;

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

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; _localEuler = value.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return _localRotation; }
            set { localRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEuler; }
            set { _localEuler = value; _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return _localEuler; }
            set { localEulerAngles = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = _localScale;
                if (_parent != null) s = Vector3.Scale(s, _parent.lossyScale);
                return s;
            }
        }

        public Vector3 forward
        {
            get { return Vector3.forward; }
        }

        public Vector3 up
        {
            get { return Vector3.up; }
        }

        public Vector3 right
        {
            get { return Vector3.right; }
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

        public int childCount
        {
            get { return _children.Count; }
        }

        public bool hasChanged { get; set; }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        // Moving under another parent can change activeInHierarchy, which sends OnEnable/OnDisable.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent)) return;
            if (parent != null && parent.IsChildOf(this)) return;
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

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public int GetSiblingIndex()
        {
            return _parent == null ? 0 : _parent._children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            List<Transform> list = _parent._children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            if (_parent != null) SetSiblingIndex(_parent._children.Count);
        }

        public void DetachChildren()
        {
            foreach (Transform c in _children.ToArray()) c.SetParent(null, true);
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t._parent)
            {
                if (ReferenceEquals(t, parent)) return true;
            }
            return false;
        }

        // A name, or a path "a/b" down the children.
        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (Transform c in t._children)
                {
                    if (!c._destroyed && c.name == part)
                    {
                        found = c;
                        break;
                    }
                }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            Translate(translation);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 eulers)
        {
            localEulerAngles = _localEuler + eulers;
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Rotate(eulers);
        }

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            Rotate(new Vector3(x, y, z));
        }

        public void LookAt(Transform target)
        {
        }

        public void LookAt(Vector3 worldPosition)
        {
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + Vector3.Scale(p, lossyScale);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 d)
        {
            return d;
        }

        public Vector3 InverseTransformDirection(Vector3 d)
        {
            return d;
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
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        // The anchored position is kept as the local position's x and y.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(_localPosition.x, _localPosition.y); }
            set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + Vector2.Scale(sizeDelta, pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + Vector2.Scale(sizeDelta, pivot);
            }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta = new Vector2(size, sizeDelta.y);
            else sizeDelta = new Vector2(sizeDelta.x, size);
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            SetSizeWithCurrentAnchors(edge == Edge.Left || edge == Edge.Right ? Axis.Horizontal : Axis.Vertical, size);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            Vector3 p = position;
            fourCornersArray[0] = p + new Vector3(r.xMin, r.yMin, 0);
            fourCornersArray[1] = p + new Vector3(r.xMin, r.yMax, 0);
            fourCornersArray[2] = p + new Vector3(r.xMax, r.yMax, 0);
            fourCornersArray[3] = p + new Vector3(r.xMax, r.yMin, 0);
        }
    }
}
