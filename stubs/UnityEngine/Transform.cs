// Stands in for UnityEngine.Transform and RectTransform: the hierarchy and local values, with world values
// composed through the parents (scale, then rotation, then translation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        Vector3 mLocalPosition, mLocalScale = Vector3.one;
        Quaternion mLocalRotation = Quaternion.identity;
        // World values, kept until this or a parent changes: the columns of the linear part, the translation,
        // the rotation and the lossy scale.
        Vector3 mX, mY, mZ, mPos, mLossy;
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
            if (m_Parent == null) { mX = x; mY = y; mZ = z; mPos = mLocalPosition; mRot = mLocalRotation; mLossy = mLocalScale; }
            else
            {
                Transform p = m_Parent;
                p.Refresh();
                mX = p.Linear(x); mY = p.Linear(y); mZ = p.Linear(z);
                mPos = p.Linear(mLocalPosition) + p.mPos;
                mRot = p.mRot * mLocalRotation;
                mLossy = Vector3.Scale(p.mLossy, mLocalScale);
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
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale { get { Refresh(); return mLossy; } }

        public Vector3 TransformPoint(Vector3 p) { Refresh(); return Linear(p) + mPos; }

        // The axis-aligned box around a local box.
        internal Bounds WorldBounds(Bounds local)
        {
            Refresh();
            Vector3 c = local.center, e = local.size;
            float ex = e.x * 0.5f, ey = e.y * 0.5f, ez = e.z * 0.5f;
            var size = new Vector3(
                2f * (Math.Abs(mX.x * ex) + Math.Abs(mY.x * ey) + Math.Abs(mZ.x * ez)),
                2f * (Math.Abs(mX.y * ex) + Math.Abs(mY.y * ey) + Math.Abs(mZ.y * ez)),
                2f * (Math.Abs(mX.z * ex) + Math.Abs(mY.z * ey) + Math.Abs(mZ.z * ez)));
            var center = new Vector3(mX.x * c.x + mY.x * c.y + mZ.x * c.z + mPos.x,
                mX.y * c.x + mY.y * c.y + mZ.y * c.z + mPos.y, mX.z * c.x + mY.z * c.y + mZ.z * c.z + mPos.z);
            return new Bounds(center, size);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = m_GameObject.activeInHierarchy;
            AttachTo(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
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
            foreach (Transform c in m_Children) if (c.name == n) return c;
            return null;
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo)
            => position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);
    }

    public class RectTransform : Transform
    {
    }
}
