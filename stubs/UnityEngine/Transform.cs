/*
 * Stand-in for the Unity engine, not Unity's own code: Transform and RectTransform. A parent's
 * position and scale compose into its children's world values; rotation is kept as Euler angles
 * only, each wrapped into 0..360, and does not turn the children.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 eulerAngles = Vector3.zero;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return eulerAngles; }
            set { eulerAngles = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f)); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform is null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;

            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);

            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = newParent is null ? worldScale : Divide(worldScale, newParent.lossyScale);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            localEulerAngles += eulers;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localEulerAngles += axis * angle;
        }

        private static Vector3 Divide(Vector3 value, Vector3 scale)
        {
            return new Vector3(scale.x == 0f ? 0f : value.x / scale.x, scale.y == 0f ? 0f : value.y / scale.y, scale.z == 0f ? 0f : value.z / scale.z);
        }
    }

    /// <summary>
    /// The anchored position is the local position's x and y, as with anchors at the parent's pivot.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
