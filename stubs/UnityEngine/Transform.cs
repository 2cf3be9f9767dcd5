// Stand-in for Unity's Transform: parent and children, local/world position as a plain offset sum, scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform vParent = null;
        internal readonly List<Transform> vChildren = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return vParent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform _parent) { SetParent(_parent, true); }

        public void SetParent(Transform _parent, bool _worldPositionStays)
        {
            if (ReferenceEquals(_parent, vParent)) { return; }
            bool kWasActive = gameObject.activeInHierarchy;
            Vector3 kWorld = position;
            if (vParent != null) { vParent.vChildren.Remove(this); }
            vParent = _parent;
            if (vParent != null) { vParent.vChildren.Add(this); }
            if (_worldPositionStays) { position = kWorld; }
            Engine.activeChanged(gameObject, kWasActive);
        }

        public Vector3 position
        {
            // Unlike Unity, parent rotation and scale are ignored; world position just sums local
            // offsets.
            get { return vParent == null ? localPosition : vParent.position + localPosition; }
            set { localPosition = vParent == null ? value : value - vParent.position; }
        }

        public int childCount { get { return vChildren.Count; } }

        public Transform GetChild(int _index) { return vChildren[_index]; }

        /// <summary>
        /// Unity also undoes rotation and scale; this only subtracts.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 _point) { return _point - position; }

    }
}
