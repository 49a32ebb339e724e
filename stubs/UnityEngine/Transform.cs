// Stand-in for the engine's Transform and RectTransform (Unity): the hierarchy, enumerable over the children;
// world position = parent position + local position (parents' scale and rotation are not applied to positions).
// Written from the game's calls; not the engine's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public class Transform : Component, IEnumerable
    {
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return parentTransform == null ? m_LocalPosition : parentTransform.position + m_LocalPosition; }
            set { m_LocalPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
            set { m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale); }
        }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
        public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        /// <summary>A child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            SetParentSilently(p);
            if (worldPositionStays)
            {
                position = world;
            }
            if (!was && gameObject.activeInHierarchy)
            {
                gameObject.Activate();
            }
            else if (was && !gameObject.activeInHierarchy)
            {
                gameObject.Deactivate();
            }
        }

        internal void SetParentSilently(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        internal void TakeOver(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            children = old.children;
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
            parentTransform = old.parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            }
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        Vector2 m_SizeDelta = new Vector2(100, 100);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        /// <summary>
        /// Here rect comes from sizeDelta and pivot alone. In Unity its size also depends on the
        /// anchors and the parent's rect, and it equals sizeDelta only when the anchors meet.
        /// </summary>
        public Rect rect { get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); } }

        /// <summary>Bottom left, top left, top right, bottom right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // The corners are offsets from position only, so rotation and scale are ignored,
            // whereas Unity applies the full transform.
            Rect r = rect;
            Vector3 p = position;
            fourCornersArray[0] = p + new Vector3(r.xMin, r.yMin, 0);
            fourCornersArray[1] = p + new Vector3(r.xMin, r.yMax, 0);
            fourCornersArray[2] = p + new Vector3(r.xMax, r.yMax, 0);
            fourCornersArray[3] = p + new Vector3(r.xMax, r.yMin, 0);
        }
    }
}
