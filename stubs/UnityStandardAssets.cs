// Stands in for Unity's Standard Assets: the FreeLookCam camera rig and the MotionBlur image effect.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        [SerializeField] protected Transform m_Target;
        [System.NonSerialized] private Vector3 mOffset;
        [System.NonSerialized] private bool mHasOffset;

        public Transform Target { get { return m_Target; } }

        public virtual void SetTarget(Transform newTransform)
        {
            m_Target = newTransform;
            mHasOffset = false;
        }

        protected virtual void Start()
        {
            if (m_Target == null) return;
            mOffset = transform.position - m_Target.position;
            mHasOffset = true;
        }

        // Keeps the offset the rig had from its target at Start.
        public void ManualUpdate()
        {
            if (m_Target == null) return;
            if (!mHasOffset) Start();
            transform.position = m_Target.position + mOffset;
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : MonoBehaviour
    {
    }
}
