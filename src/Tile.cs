/*
 * A single pooled road piece. It caches its collider, renderer and animator in Awake and reports a
 * fixed length and width looked up from its road type. When returned to the pool it drops its Bird
 * reference.
 */
using UnityEngine;
/// <summary>
/// tile(road) object
/// 跑道元素
/// </summary>
public class Tile : ReturnableObject, IVisualModule {

    #region field
    public RoadType m_Type;
    protected Renderer mRenderer;
    protected Animator mAnimator;
    protected Collider mCollider;
    #endregion
    #region  method
    public float Length
    {
        get
        {
            // Only Normal and Narrow have a length. Every other type, Ramp included, returns 0.
            switch (m_Type)
            {
                case RoadType.Normal:
                    return 203.9826f;
                case RoadType.Narrow:
                    return 40.00001f;
                default:
                    return 0f;
            }
        }
    }

    public float Width
    {
        get
        {
            // Normal and Ramp share one width, and the three narrow kinds share another. Any other
            // type returns 0.
            switch (m_Type)
            {
                case RoadType.Normal:
                case RoadType.Ramp:
                    return 16;
                case RoadType.Narrow:
                case RoadType.DoubleNarrow:
                case RoadType.BrokenNarrow:
                    return 6.75f;
                default:
                    return 0f;
            }
        }
    }

    public Bird Bird { get; set; }
    
    public Collider Collider { get { return mCollider; } }
    public Renderer Renderer { get { return mRenderer; } }
    public Animator ColorAnimator { get { return mAnimator; } }

    public void SetColliderEnabled(bool pEnabled)
    {
        // Does nothing when there is no collider, and writes only when the state actually changes.
        if (mCollider != null && mCollider.enabled != pEnabled)
        {
            mCollider.enabled = pEnabled;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        mCollider = GetComponent<Collider>();
        mRenderer = GetComponent<Renderer>();
        mAnimator = GetComponent<Animator>();
    }

    protected override void OnDequeued()
    {
        base.OnDequeued();
    }

    protected override void OnEnqueued()
    {
        base.OnEnqueued();
        // Clears the Bird link so a reused tile does not carry one over from its last placement.
        Bird = null;
    }
    #endregion
}
