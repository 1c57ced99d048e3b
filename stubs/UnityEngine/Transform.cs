// Stand-in for Unity's Transform: a parent-child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Link(value);
                position = p;
                rotation = r;
            }
        }

        internal void Link(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        /// <summary>
        /// Scales multiply component by component with rotation left out. Under a rotated, unevenly
        /// scaled parent this differs from Unity's lossyScale, which takes the skew from rotation
        /// into account.
        /// </summary>
        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 v = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        // A target that is null or destroyed leaves the rotation as it is, as in Unity.
        public void LookAt(Transform target)
        {
            if (target)
            {
                rotation = Quaternion.LookRotation(target.position - position);
            }
        }
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }
}
