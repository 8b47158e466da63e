/*
 * A wall piece taken from and returned to an object pool. It can slide sideways to a stored
 * target, be switched off as a whole, and fade its shadow. Awake caches the collider, renderer and
 * original shadow alpha that the other members rely on. OnEnqueued resets the animation flag and
 * shadow so a reused instance starts in a known state.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// obstacle at start point, jump from if player don't turn the ball here
/// 场景起点的障碍物
/// </summary>
public class Obstacle : ReturnableObject, IVisualModule, IObjCanBeDisabled
{
    public Side m_Side = Side.Left;
    public WallType m_WallType;
    protected Collider mCollider;
    protected Renderer mRenderer;
    public SpriteRenderer m_ShadowRenderer;
    /// <summary>
    /// Original shadow alpha from Awake. It stays 0 when no shadow renderer is assigned.
    /// </summary>
    private float mShadowAlpha;

    private bool mIsEnabled = true;

    /// <summary>
    /// 障碍物在屏幕的方向; left or right
    /// </summary>
    public Side Side
    {
        get { return m_Side; }
        set { m_Side = value; }
    }

    public Collider Collider { get { return mCollider; } }

    /// <summary>
    /// Target for PlayAnimation. Only its x matters, since the start point copies its y and z.
    /// </summary>
    public Vector3 RealPosition { get; set; }

    public bool AnimationEnabled { get; set; }

    public WallType WallType
    {
        get { return m_WallType; }
        set { m_WallType = value; }
    }

    public bool IsEnabled
    {
        get
        {
            return mIsEnabled;
        }
        set
        {
            mIsEnabled = value;
        }
    }

    public Renderer Renderer { get { return mRenderer; } }

    protected override void Awake()
    {
        base.Awake();
        mCollider = GetComponent<Collider>();
        mRenderer = GetComponent<Renderer>();

        if (m_ShadowRenderer != null)
        {
            mShadowAlpha = m_ShadowRenderer.color.a;
        }
    }

    public void PlayAnimation()
    {
        Vector3 startPos = transform.position;
        // Start and end differ only in x, so the tween slides the wall sideways. If x already
        // matches, no tween is started.
        Vector3 endPos = RealPosition; startPos.y = endPos.y; startPos.z = endPos.z;
        if (startPos == endPos) return;
        Vector3[] pos = { startPos, endPos };
        float speed = 5;
        System.Collections.Hashtable table = new System.Collections.Hashtable();
        table.Add("path", pos);
        table.Add("speed", speed);
        // iTween moves along the two-point path using the "speed" key, so duration depends on
        // distance rather than being fixed.
        iTween.MoveTo(gameObject, table);
    }

    protected override void OnEnqueued()
    {
        base.OnEnqueued();

        AnimationEnabled = false;
        SetShadowEnabled(true);
    }

    protected override void OnDequeued()
    {
        base.OnDequeued();
    }

    #region IObjCanBeDisabled implementation

    public void EnableObj()
    {
        IsEnabled = true;
        mCollider.enabled = true;
        mRenderer.enabled = true;
    }

    public void DisableObj()
    {
        IsEnabled = false;
        mCollider.enabled = false;
        mRenderer.enabled = false;
    }

    #endregion

    #region IVisualModule  implementation

    

    public void SetShadowEnabled(bool pEnabled)
    {
        // Returns early without a shadow renderer. Otherwise alpha is either the Awake value or 0.
        if (m_ShadowRenderer == null) return;
        float a = pEnabled ? mShadowAlpha : 0.0f;
        Color color = m_ShadowRenderer.color; color.a = a;
        m_ShadowRenderer.color = color;
    }
    #endregion
}
