// Stands in for UnityEngine.Transform and RectTransform: the hierarchy and local values, with world values
// composed through the parents (scale, then rotation, then translation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        Vector3 mLocalPosition, mLocalScale = Vector3.one;
        Quaternion mLocalRotation = Quaternion.identity;
        // World values, kept until this or a parent changes: the columns of the linear part, the translation
        // and the rotation.
        Vector3 mX, mY, mZ, mPos;
        Quaternion mRot;
        bool mDirty = true;

        public Vector3 localPosition { get => mLocalPosition; set { mLocalPosition = value; MarkDirty(); } }
        public Quaternion localRotation { get => mLocalRotation; set { mLocalRotation = value; MarkDirty(); } }
        public Vector3 localScale { get => mLocalScale; set { mLocalScale = value; MarkDirty(); } }

        void MarkDirty()
        {
            if (mDirty) return;
            mDirty = true;
            foreach (Transform c in m_Children) c.MarkDirty();
        }

        void Refresh()
        {
            if (!mDirty) return;
            Vector3 x = mLocalRotation * new Vector3(mLocalScale.x, 0, 0), y = mLocalRotation * new Vector3(0, mLocalScale.y, 0),
                z = mLocalRotation * new Vector3(0, 0, mLocalScale.z);
            if (m_Parent == null) { mX = x; mY = y; mZ = z; mPos = mLocalPosition; mRot = mLocalRotation; }
            else
            {
                Transform p = m_Parent;
                p.Refresh();
                mX = p.Linear(x); mY = p.Linear(y); mZ = p.Linear(z);
                mPos = p.Linear(mLocalPosition) + p.mPos;
                mRot = p.mRot * mLocalRotation;
            }
            mDirty = false;
        }
        Vector3 Linear(Vector3 v) => mX * v.x + mY * v.y + mZ * v.z;

        public Vector3 position
        {
            get { Refresh(); return mPos; }
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get { Refresh(); return mRot; }
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        // The axis-aligned box around a local box.
        internal Bounds WorldBounds(Bounds local)
        {
            Refresh();
            Vector3 e = local.size;
            float ex = e.x * 0.5f, ey = e.y * 0.5f, ez = e.z * 0.5f;
            var size = new Vector3(
                2f * (Math.Abs(mX.x * ex) + Math.Abs(mY.x * ey) + Math.Abs(mZ.x * ez)),
                2f * (Math.Abs(mX.y * ex) + Math.Abs(mY.y * ey) + Math.Abs(mZ.y * ez)),
                2f * (Math.Abs(mX.z * ex) + Math.Abs(mY.z * ey) + Math.Abs(mZ.z * ez)));
            return new Bounds(Linear(local.center) + mPos, size);
        }
        Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        /// <summary>
        /// Read-only here, unlike Unity, whose parent property also has a setter that reparents the
        /// transform and keeps its world position.
        /// </summary>
        public Transform parent => m_Parent;
        // The local values stay (the game passes worldPositionStays false only).
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            bool was = m_GameObject.activeInHierarchy;
            AttachTo(p);
            bool now = m_GameObject.activeInHierarchy;
            if (now && !was) Host.Activated(m_GameObject);
            else if (was && !now) Host.Deactivated(m_GameObject);
        }

        // Links without messages or keeping world values.
        internal void AttachTo(Transform p)
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            mDirty = false;
            MarkDirty();
        }

        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public Transform Find(string n)
        {
            // Only direct children are compared by name here, so a name with slashes finds
            // nothing, unlike Unity, whose Find follows a path of child names.
            foreach (Transform c in m_Children) if (c.name == n) return c;
            return null;
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            var t = new Vector3(x, y, z);
            position += relativeTo == Space.World ? t : rotation * t;
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z, Space.Self);
        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
    }

    /// <summary>
    /// Empty in this stub, unlike Unity's RectTransform, which adds anchors, pivot and size on top
    /// of Transform.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
