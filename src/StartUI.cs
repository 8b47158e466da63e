/*
 * Home screen panel. Each button handler returns at once while mIsFadingOut is set. Otherwise it
 * usually plays the button sound, hides this panel or hands over to another one (passing itself so
 * that Back returns here), and reports a UI event. Starting a game sets the flag, fires "closed"
 * on each direct child Animator in turn, and after m_FadeAnimationDuration both hides the panel
 * and calls StartGame, which clears the flag and starts a round. OnShow resets ButtonAnimator
 * positions before showing, then disables child Animators and restarts the button animations.
 */
using UnityEngine;
using System.Collections;
using TallaFen.Tools.Shop;
using TallaFen.Tools.IAP;

public class StartUI : GameUIPanel
{
    public GameUIPanel m_SettingsUI;
    public GameUIPanel m_CheckpointUI;

    public UnityEngine.UI.Button m_NoAdsButton;
    public UnityEngine.UI.Image  m_NoAdsButtonImage;
    public Sprite               m_NoAdsButtonSpriteCN;


    private ButtonAnimator[] mBtnAnimators;                             // 所有的按钮对象的动画脚本
    private Animator[] mAnimators;                                      // 需要动画效果的显示对象的Animator（用于播放出场和入场的动画）


    private bool mIsFadingOut = false;                                  //是否已经被消失

    public float m_FadeAnimationDuration = 2.0f;                        //消失动画的持续时间
    public float m_FadeAnimationInterval = 0.05f;                       //消失动画前摇的间隔时间
    public float m_HeroAnimationDelay = 2.0f;                           //英雄动画的延迟时间


    //--------------------------------------------------------------------------------
    // Unity Functions

    protected override void Awake()
    {
        base.Awake();
        // Collected once, so buttons added later are not reset or animated.
        mBtnAnimators = GetComponentsInChildren<ButtonAnimator>();
        // Must run after base.Awake; it fills mAnimators from direct children only.
        GetAnimators();
    }

    public void AdsBtn_OnClick()
    {
        if (mIsFadingOut)
            return;

        AudioMgr.Inst.PlayButtonAudio();

        // The purchase is started only when ads haven't already been removed.
        if(!Shop.Inst.IsNoAds)
            Shop.Inst.NoAds();

        AnalysisMgr.Inst.OnUIEvent("UI_Home_NoAds");
    }
    
    //点击按钮开始显示商城面板
    public void ShopBtn_OnClick()
    {
        if (mIsFadingOut)
            return;

        AudioMgr.Inst.PlayButtonAudio();

        // Turns the whole canvas off; GameUIPanel.OnShow turns it back on the next time any panel
        // under it is shown.
        m_Canvas.gameObject.SetActive(false);
        GameMgr.Inst.ShowShop();
        AnalysisMgr.Inst.OnUIEvent("UI_Home_Shop");
    }

    public void Checkpoint_OnClick()
    {
        if (mIsFadingOut)
            return;

        // Showing only changes scale, so an inactive checkpoint object has to be activated first.
        m_CheckpointUI.gameObject.SetActive(true);

        AudioMgr.Inst.PlayButtonAudio();

        GameData.Inst.LevelRoundWhether = true;

        Hide();
        GameMgr.Inst.timeNow = System.DateTime.Now;
        GameMgr.Inst.CloseWhether();
        // Passing this lets the checkpoint panel's Back reopen the home screen.
        m_CheckpointUI.Show(this);
    }
    
    //点击按钮显示设置面板
    public void SettingsBtn_OnClick()
    {
        if (mIsFadingOut)
            return;

        AudioMgr.Inst.PlayButtonAudio();

        Hide();
        m_SettingsUI.Show(this);
        AnalysisMgr.Inst.OnUIEvent("UI_Home_Settings");
    }

    //点击按钮开始Help Round
    public void HelpBtn_OnClick()
    {
        if (mIsFadingOut)
            return;

        AudioMgr.Inst.PlayButtonAudio();

        Hide();
        GameMgr.Inst.StartTutorialRound();
        // The help event is reported only once at least one round has been played since install.
        if (GameData.Inst.RoundCountSinceInstalled > 0)
        {
            AnalysisMgr.Inst.OnUIEvent("UI_Home_Help");
        }
    }

    //点击按钮开始渐变消失，并开始游戏
    public void StartBtn_OnClick()
    {
        if (mIsFadingOut)
            return;
        // Set before any delay so that repeated taps, including Panel_OnClick, are ignored until
        // StartGame clears it.
        mIsFadingOut = true;

        GameMgr.Inst.LevelStart = false;//让等级不在递增
        AudioMgr.Inst.PlayButtonAudio();


        // With the default 2 s, StartGame and the deferred OnHide from HideWithAnimation run at
        // the same moment.
        Invoke("StartGame", m_FadeAnimationDuration);
        HideWithAnimation();
    }

    public void Panel_OnClick()
    {
        StartBtn_OnClick();
    }

    //点击按钮评价游戏
    public void RateBtn_OnClick()
    {
        if (mIsFadingOut)
            return;

        AudioMgr.Inst.PlayButtonAudio();

        IxlatorIAPSDK.showRateApp("com.example.justrolling", "YOUR_APP_ID");

        AnalysisMgr.Inst.OnUIEvent("UI_Home_Rate");
    }
    //查看排行榜
    public void RankBtn_OnClick()
    {
        if (mIsFadingOut)
            return;

        AudioMgr.Inst.PlayButtonAudio();

        // Authentication is requested each time, just before the leaderboard is shown.
        IxlatorIAPSDK.authenticateLocalPlayer();

        IxlatorIAPSDK.showLeaderboard("YOUR_LEADERBOARD_ID");
        AnalysisMgr.Inst.OnUIEvent("UI_Home_Rank");
    }

    /// <summary>
    /// Unlike the other handlers, this one has no fading check.
    /// </summary>
    public void IKnow_OnClick()
    {
        GameMgr.Inst.CloseWhether();
        ConfigHelper.SaveConfig();//奖励之后，保存当前关数
    }

    //点击点赞
    public void LikeBtn_OnClick()
    {
        if (mIsFadingOut)
            return;

        AudioMgr.Inst.PlayButtonAudio();

        IxlatorIAPSDK.dianZan();

        AnalysisMgr.Inst.OnUIEvent("UI_Home_Like");
    }


    //--------------------------------------------------------------------------------
    // Override Functions
    protected override void OnShow()
    {
        ResetChildrenPos();                 // 恢复按钮动画的初始位置

        base.OnShow();

        Init();                             // 初始化动画
    
        StartCoroutine(ShowHero());

    }

    private void ResetChildrenPos()
    {
        foreach (ButtonAnimator btnAnimator in mBtnAnimators)
        {
            btnAnimator.ResetPos();
        }
    }

    private void Init()
    {
        // Child Animators are switched off while ButtonAnimators drive the layout, and
        // ShowHideAnimation switches them back on.
        foreach (Animator animator in mAnimators)
            animator.enabled = false;

        foreach (ButtonAnimator btnAnimator in mBtnAnimators)
        {
            btnAnimator.Begin();
        }

        SetNoAdsButton();
    }

    public void SetNoAdsButton()
    {
        if (Shop.Inst.IsNoAds)
        {
            m_NoAdsButton.gameObject.SetActive(false);
        }
        // "CN" is the same code as Localization.LANGUAGE_SIMPLIFIED_CHINESE, and the sprite is
        // only assigned when it differs.
        if(Localization.GetLanguage() == "CN" && m_NoAdsButtonImage.sprite != m_NoAdsButtonSpriteCN)
        {
            m_NoAdsButtonImage.sprite = m_NoAdsButtonSpriteCN;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    //开始游戏
    private void StartGame()
    {
        mIsFadingOut = false;
        GameMgr.Inst.StartRound();
    }

    //--------------------------------------------------------------------------------
    // Have Animation Hide

    /// <summary>
    /// UI 隐藏时带有渐变动画
    /// </summary>
    internal void HideWithAnimation()
    {
        // Invoke calls OnHide by name, which reaches this class's override.
        Invoke("OnHide", m_FadeAnimationDuration);

        StartCoroutine(ShowHideAnimation());
    }

    //按顺序触发动画
    private IEnumerator ShowHideAnimation()
    {
        // Stops the button animations, then triggers "closed" on each Animator
        // m_FadeAnimationInterval apart. Five Animators at 0.05 s all start within 0.25 s, and a
        // fixed second later each one gets "Normal".
        if(mBtnAnimators != null)
        {
            foreach (ButtonAnimator btnAnimator in mBtnAnimators)
            {
                btnAnimator.Stop();
            }
            foreach (Animator animator in mAnimators)
            {
                animator.enabled = true;
                animator.SetTrigger("closed");
                yield return new WaitForSeconds(m_FadeAnimationInterval);
            }

            yield return new WaitForSeconds(1.0f);

            foreach (Animator animator in mAnimators)
            {
                animator.SetTrigger("Normal");
            }
        }
       
    }

    private IEnumerator ShowHero()
    {
        yield return new WaitForSeconds(m_HeroAnimationDelay);
    }


    //--------------------------------------------------------------------------------
    // Others
    private void GetAnimators()
    {
        // Only direct children are searched, not deeper descendants.
        int childCount = transform.childCount;
        if (childCount == 0)
            return;

        System.Collections.Generic.List<Animator> animatorList = new System.Collections.Generic.List<Animator>(childCount);
        for (int i = 0; i < childCount; ++i)
        {
            Animator animator = transform.GetChild(i).GetComponent<Animator>();
            if (animator != null)
                animatorList.Add(animator);
        }

        // mAnimators stays unassigned when no child has an Animator.
        if (animatorList.Count > 0)
            mAnimators = animatorList.ToArray();
    }

}
