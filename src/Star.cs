/*
 * Pooled star pickup that spins on its Y axis every frame and can be switched off in place.
 * Disabling it clears IsEnabled and hides its collider and renderer while the GameObject stays
 * active. On collection it plays a pooled star burst at its position and hands itself back to
 * ModulePool.
 */
using UnityEngine;

/// <summary>
/// 星星
/// </summary>
public class Star : ReturnableObject, IObjCanBeDisabled
{
    [HideInInspector]
    public int m_StarNum;

    private Collider mCollider;
    private Renderer mRenderer;
    private bool mIsEnabled = true;

    protected override void Awake()
    {
        base.Awake();

        mCollider = this.GetComponent<Collider>();
        mRenderer = this.GetComponent<Renderer>();
    }

    void Update()
    {
        // The spin is a fixed 3 degrees per frame, so its speed depends on frame rate; at 60 fps
        // it turns 180 degrees per second.
        transform.Rotate(new Vector3(0, 3, 0));
    }

    /// <summary>
    /// 碰撞检测体
    /// </summary>
    public Collider Collider
    {
        get { return mCollider; }
    }

    /// <summary>
    /// 是否开启
    /// </summary>
    public bool IsEnabled
    {
        get { return mIsEnabled; }
        set { mIsEnabled = value; }
    }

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

    /// <summary>
    /// 展示碰撞特效
    /// </summary>
    public void ShowCollidingEffect()
    {
        Vector3 __Position = this.transform.position;
        StarEffect __Effect = GameMgr.Inst.ObjectPool.GetNewStarEffect();
        __Effect.ShowCollidingEffect(__Position);

        ModulePool.HideObj(this);
    }

    protected override void OnEnqueued()
    {
        base.OnEnqueued();
    }

    protected override void OnDequeued()
    {
        base.OnDequeued();
    }
}
