using UnityEngine;

/// <summary>
/// Idle motion of a button: bobs it up and down around the position it had at Awake.
/// </summary>
public class ButtonAnimator : MonoBehaviour
{
    public float m_Amplitude = 6f;
    public float m_Period = 1.2f;

    private Vector3 mStartPos;
    private bool mPlaying;
    private float mTime;

    void Awake()
    {
        mStartPos = transform.localPosition;
    }

    void Update()
    {
        if (!mPlaying)
            return;

        mTime += Time.deltaTime;
        transform.localPosition = mStartPos + Vector3.up * (m_Amplitude * Mathf.Sin(mTime * 2f * Mathf.PI / m_Period));
    }

    public void Begin()
    {
        mTime = 0f;
        mPlaying = true;
    }

    public void Stop()
    {
        mPlaying = false;
    }

    public void ResetPos()
    {
        transform.localPosition = mStartPos;
    }
}
