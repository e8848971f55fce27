// Stand-in for Unity's Transform: hierarchy, local/world position (translation and scale), rotation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == _parent) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.ActiveChanged(gameObject, was);
        }
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        // JsonUtility.ToJson (Newtonsoft) writes a Transform through this, as its children, not as a loop of parents.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 lossyScale
        {
            get
            {
                var s = localScale;
                for (var p = _parent; p != null; p = p._parent) s = Mul(s, p.localScale);
                return s;
            }
        }
        public Vector3 position
        {
            // Parent scale applies to the child position, but parent rotation does not, unlike
            // Unity, where a rotated parent turns its children's positions.
            get => _parent == null ? localPosition : _parent.position + Mul(_parent.lossyScale, localPosition);
            set
            {
                if (_parent == null) { localPosition = value; return; }
                var s = _parent.lossyScale;
                var d = value - _parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        public Vector3 eulerAngles
        {
            get => _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
        }
        public Vector3 up => new Vector3(-MathF.Sin(eulerAngles.z * MathF.PI / 180), MathF.Cos(eulerAngles.z * MathF.PI / 180), 0);
    }
}
