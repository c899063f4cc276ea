// Plain stand-in for Unity's engine: the transform hierarchy with world and local poses.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void SetPositionAndRotation(Vector3 p, Quaternion r)
        {
            rotation = r;
            position = p;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            var go = gameObject;
            bool wasActive = go.activeInHierarchy, wasInScene = go.Scene != null;
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            if (parentTransform == null) go.scene?.roots.Remove(go);
            else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent == null)
            {
                go.scene = Host.scene;
                go.scene?.roots.Add(go);
            }
            else newParent.children.Add(this);
            if (worldPositionStays)
            {
                var ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
                SetPositionAndRotation(p, r);
            }
            if (wasInScene && go.Scene != null && wasActive != go.activeInHierarchy) Host.Activate(go, !wasActive);
        }

        public Transform Find(string childName)
        {
            // Only a direct child whose name matches exactly is found here, unlike Unity, whose
            // Find also follows a path of names split by slashes.
            foreach (var child in children)
                if (child.name == childName) return child;
            return null;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
