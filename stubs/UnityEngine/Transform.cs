// Stand-in for UnityEngine.Transform and RectTransform: local pose, world pose through the parents
// (scale stays local), parenting that keeps the world pose, directions and LookAt.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;
        private Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set => _localRotation = value;
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

        public Vector3 position
        {
            // World position adds the parent's position and rotation but leaves out its scale,
            // unlike Unity, where a scaled parent also scales the child's local offset.
            get => _parent == null ? _localPosition : _parent.position + _parent.rotation * _localPosition;
            set => _localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public void SetParent(Transform value, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            _parent?._children.Remove(this);
            _parent = value;
            _parent?._children.Add(this);
            if (value != null) Engine.SetScene(gameObject, value.gameObject._scene);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude < 1e-12f) return;
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
            rotation = Quaternion.Euler(pitch, yaw, 0);
        }
    }

    /// <summary>
    /// Empty in this stub, unlike Unity's RectTransform, which adds anchors, pivot and size.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
