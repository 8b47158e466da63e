/*
 * Transition panel that fires its Animator's "closed" trigger whenever it is shown. ResetCam
 * resets the game manager, shows the home panel and then calls WhetherLevelRound.
 */
using UnityEngine;

public class SwitchUI : GameUIPanel
{
    private Animator mAnimator;
    private Camera mCanvasCam;

    public StartUI m_HomeUI;

    protected override void Awake()
    {
        base.Awake();

        mAnimator = GetComponent<Animator>();
        // Depends on base.Awake having already set m_Canvas.
        mCanvasCam = m_Canvas.worldCamera;
    }

    protected override void OnShow()
    {
        base.OnShow();

        mAnimator.SetTrigger("closed");
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    private void ResetCam()
    {
        GameMgr.Inst.Reset();

        m_HomeUI.Show();

        GameMgr.Inst.WhetherLevelRound();
    }
}
