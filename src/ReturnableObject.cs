using UnityEngine;
/// <summary>
/// Base of the pooled objects: an idle object is inactive, one handed out is active and IsInUsing.
/// </summary>
public class ReturnableObject : MonoBehaviour, IReturnable
{
    private Transform mCatchedTrans;

    /// <summary>
    /// Before Awake has cached the transform (a template never woken), this falls back to transform.
    /// </summary>
    public Transform Trans
    {
        get { if (mCatchedTrans == null) return transform; return mCatchedTrans; }
    }

    public bool IsInUsing { get; set; }

    protected virtual void Awake()
    {
        mCatchedTrans = transform;
    }

    public void Enqueued() { OnEnqueued(); }
    public void Dequeued() { OnDequeued(); }

    protected virtual void OnEnqueued()
    {
        IsInUsing = false;
        gameObject.SetActive(false);
    }

    protected virtual void OnDequeued()
    {
        IsInUsing = true;
        gameObject.SetActive(true);
    }
}
