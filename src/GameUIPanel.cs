/*
 * Hides a UI panel by squashing its X scale to zero and shows it by restoring full scale, so the
 * GameObject itself stays active. OnShow also reactivates the parent canvas if it was switched
 * off. Show(previous) records the panel that opened this one, so that Back can reopen it before
 * hiding this one.
 */
using UnityEngine;

public class GameUIPanel : MonoBehaviour, IGameUIPanel
{
    public Canvas m_Canvas;

    private IGameUIPanel mPreviousPanel;
    protected RectTransform mRectTrans;
    protected bool mVisible = false;

    /// <summary>
    /// A zero X scale makes the panel invisible while its components and children keep running.
    /// </summary>
    private static readonly Vector3 SCALE_HIDE = new Vector3(0f, 1f, 1f);
    private static readonly Vector3 SCALE_SHOW = new Vector3(1f, 1f, 1f);

    //--------------------------------------------------------------------------------
    // Unity Functions
    protected virtual void Awake()
    {
        // The panel must sit directly under an object with a Canvas, because OnShow uses this
        // reference.
        m_Canvas = transform.parent.GetComponent<Canvas>();
        mRectTrans = GetComponent<RectTransform>();
    }

    public Transform Panel
    {
        get { return transform; }
    }

    public void Show() { OnShow(); }
    public void Hide() { OnHide(); }

    protected virtual void OnShow()
    {
        // Another panel can switch the whole canvas off, as StartUI.ShopBtn_OnClick does, so
        // showing turns it back on.
        if (!m_Canvas.gameObject.activeInHierarchy)
        {
            m_Canvas.gameObject.SetActive(true);
        }

        mRectTrans.localScale = SCALE_SHOW;
        mVisible = true;
    }
    protected virtual void OnHide()
    {
        mRectTrans.localScale = SCALE_HIDE;
        mVisible = false;
    }


    public void Show(IGameUIPanel pPrevious)
    {
        // This is overwritten on each call, while a plain Show() leaves the earlier link in place.
        mPreviousPanel = pPrevious;

        Show();
    }

    public void Back()
    {
        if(mPreviousPanel != null)
        {
            mPreviousPanel.Show();
        }

        Hide();
    }

}
