// Stand-in for Unity's UnityEngine.Transform and RectTransform: a hierarchy of local position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionField;
        private Quaternion localRotationField = Quaternion.identity;
        private Vector3 localScaleField = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get => localPositionField;
            set => localPositionField = value;
        }

        public Quaternion localRotation
        {
            get => localRotationField;
            set => localRotationField = value;
        }

        public Vector3 localScale
        {
            get => localScaleField;
            set => localScaleField = value;
        }

        public Vector3 position
        {
            get => parentField == null ? localPositionField : parentField.ToWorld(localPositionField);
            set => localPositionField = parentField == null ? value : parentField.ToLocal(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotationField.eulerAngles;
            set => localRotationField = Quaternion.Euler(value);
        }

        // Scales multiplied up the hierarchy, ignoring rotation.
        public Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get => parentField;
            set => SetParent(value, true);
        }

        public Transform root => parentField == null ? this : parentField.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        // A child's name, or a path of names joined by '/'; inactive children are found too.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.children.Find(c => c.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        // worldPositionStays keeps the world position, rotation and scale; otherwise the local ones are kept.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == null)
            {
                // A destroyed parent counts as none.
                p = null;
            }
            if (ReferenceEquals(p, parentField))
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentField)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("A transform cannot be its own ancestor.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Attach(p);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScaleField = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            Lifecycle.Refresh(gameObject);
        }

        // Re-links the hierarchy only: local values stay and no lifecycle message is sent.
        internal void Attach(Transform p)
        {
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
        }

        // Moves along the transform's own axes.
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void LookAt(Transform target)
        {
            if (target != null)
            {
                LookAt(target.position);
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-12f)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        internal Vector3 ToWorld(Vector3 point)
        {
            Vector3 inParent = localRotationField * Vector3.Scale(localScaleField, point) + localPositionField;
            return parentField == null ? inParent : parentField.ToWorld(inParent);
        }

        internal Vector3 ToLocal(Vector3 point)
        {
            Vector3 inParent = parentField == null ? point : parentField.ToLocal(point);
            return Divide(Quaternion.Inverse(localRotationField) * (inParent - localPositionField), localScaleField);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        // Iterates over a snapshot of the direct children.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    // Flat 2-D UI rectangle: sizeDelta around the position.
    public class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Bottom-left, top-left, top-right, bottom-right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // Corners are laid out around position using sizeDelta and the absolute lossy scale,
            // with no rotation. Unity builds them from the rect and pivot through the full world
            // matrix, so they turn with the object.
            Vector3 centre = position;
            Vector3 scale = lossyScale;
            float halfWidth = sizeDelta.x * 0.5f * Math.Abs(scale.x);
            float halfHeight = sizeDelta.y * 0.5f * Math.Abs(scale.y);
            fourCornersArray[0] = new Vector3(centre.x - halfWidth, centre.y - halfHeight, centre.z);
            fourCornersArray[1] = new Vector3(centre.x - halfWidth, centre.y + halfHeight, centre.z);
            fourCornersArray[2] = new Vector3(centre.x + halfWidth, centre.y + halfHeight, centre.z);
            fourCornersArray[3] = new Vector3(centre.x + halfWidth, centre.y - halfHeight, centre.z);
        }
    }

    // Flat maths: a screen point is a world point.
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and the result is always true. Unity casts the screen point
            // through the camera onto the rectangle's plane and returns false when that plane is
            // missed.
            Vector3 origin = rect != null ? rect.position : Vector3.zero;
            localPoint = new Vector2(screenPoint.x - origin.x, screenPoint.y - origin.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null)
            {
                return false;
            }
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            return screenPoint.x >= corners[0].x && screenPoint.x <= corners[2].x
                && screenPoint.y >= corners[0].y && screenPoint.y <= corners[2].y;
        }
    }
}
