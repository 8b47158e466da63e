// Stands in for Unity's Standard Assets: the FreeLookCam camera rig and the MotionBlur image effect.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        Transform m_Target;
        Vector3 mOffset;
        bool mHasOffset;

        public void SetTarget(Transform newTransform)
        {
            m_Target = newTransform;
            mHasOffset = false;
        }

        void Start()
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
