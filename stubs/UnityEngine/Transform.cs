// Stand-in for Unity's Transform and RectTransform: position, scale and the parent/child tree,
// without rotation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform p)
        {
            if (parent != null) {
                parent.children.Remove(this);
            }
            parent = p;
            if (p != null) {
                p.children.Add(this);
            }
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return new Vector3((point.x - position.x) / localScale.x, (point.y - position.y) / localScale.y, (point.z - position.z) / localScale.z);
        }

        /// <summary>
        /// The children, in the order they were parented.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 anchoredPosition;
    }
}
