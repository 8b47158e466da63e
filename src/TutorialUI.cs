/*
 * Tutorial overlay panel. The enabled state of the click prompt image acts as the flag for waiting
 * on a tap. A tap on the panel advances the tutorial controller only while that image is enabled,
 * and hiding the panel clears it. Showing enables the sprite animator and fills the description
 * from Localization.
 */
using UnityEngine;
using TallaFen.Tools.Shop;

public class TutorialUI : GameUIPanel
{

    public UnityEngine.UI.Image m_ClickButton;
    public UnityEngine.UI.Image m_FinishedButton;
    public UnityEngine.UI.Text m_DescriptionText;

    public GameObject m_ClickButtonGO;
    public GameObject m_FinishedButtonGO;
    public Animator m_SpriteAnimator;

    private bool mInited = false;

    public void ShowClickUI()
    {
        m_ClickButton.enabled = true;
    }

    public void ClickButton_Clicked()
    {
        // Cleared first, so Panel_OnClicked ignores further taps until ShowClickUI enables it
        // again.
        m_ClickButton.enabled = false;

        //通知tutorial 控制器 执行下一步操作
        GameMgr.Inst.TutorialController.Continue();
    }

    public void FinishedButton_Clicked()
    {
        AudioMgr.Inst.PlayButtonAudio();

        GameMgr.Inst.TutorialController.TryStop();
    }

    public void Panel_OnClicked()
    {
        if(m_ClickButton.enabled)
            ClickButton_Clicked();
    }

    //--------------------------------------------------------------------------------
    // Override Fucntions
    protected override void OnShow()
    {
        base.OnShow();

        m_SpriteAnimator.enabled = true;

        if (!mInited)
        {
            m_DescriptionText.text = Localization.GetText("Text_Tutorial");
        }
    }


    protected override void OnHide()
    {
        base.OnHide();

        m_SpriteAnimator.enabled = false;
        // Clearing the prompt on hide stops a stale tap from advancing the tutorial the next time
        // the panel is shown.
        m_ClickButton.enabled = false;
    }

}
