/*
 * Drives the level-end panel with the same show, entry-animation and idle-loop sequence and the
 * same coin count-up as EndUI, but its lottery step only reveals the second app wall button for
 * gift outcomes. OnShow runs InitUI, which refreshes the coin texts, deactivates the button
 * animator objects and applies the CN sprites; it then reactivates them with the "closed" trigger
 * and schedules StartIdleAnimation. StartBtn_OnClick resets GameMgr for the checkpoint screen and
 * hides the first four children of this object and the banner. It also runs GameMgr's Award
 * coroutine after a win and hides the panel 0.5 s later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelEndUI : GameUIPanel {
    public Text m_CoinText;

    public Text m_CoinCountText;

    public Image m_ShareButtonImage;

    public Image m_RateButtonImage;

    /// <summary>
    /// Seconds from OnShow until StartIdleAnimation ends the click guard.
    /// </summary>
    public float m_EntryAnimationDuration = 1.5f;

    public float m_GiftAnimationDuration = 1.75f;

    public Animator[] m_ButtonAnimators;

    public LotteryBtnSprites m_ButtonSprites;

    /// <summary>
    /// Set in OnShow and cleared in StartIdleAnimation; the start, rate and share handlers return
    /// while it is set.
    /// </summary>
    bool mIsPlayingEntryAnimation;

    /// <summary>
    /// Blocks repeat start clicks until OnHide clears it.
    /// </summary>
    bool mIsPlayingExitAnimation;

    bool mInited;

    ButtonAnimator[] mButtonIdleAnimators;

    /// <summary>
    /// Last shown coin total and the starting point of DoUpdateCoinText.
    /// </summary>
    int mCoin;

    public void StartBtn_OnClick()
    {
        if (this.mIsPlayingEntryAnimation) {
            return;
        }

        if (this.mIsPlayingExitAnimation) {
            return;
        }

        this.mIsPlayingExitAnimation = true;
        AudioMgr.Inst.PlayButtonAudio();

        // GameMgr is reset and its path length zeroed before the checkpoint UI is activated and
        // shown.
        GameMgr.Inst.Reset();
        GameMgr.Inst.m_PathLenth = 0f;
        GameMgr.Inst.m_CheckpointUI.gameObject.SetActive(true);

        GameMgr.Inst.m_CheckpointUI.Show();
        GameMgr.Inst.m_FireworkBlue.SetActive(false);
        // Needs this object to have at least four children, since GetChild throws for an index out
        // of range.
        this.transform.GetChild(0).gameObject.SetActive(false);
        this.transform.GetChild(1).gameObject.SetActive(false);
        this.transform.GetChild(2).gameObject.SetActive(false);
        this.transform.GetChild(3).gameObject.SetActive(false);

        TallaFen.Tools.IAP.IxlatorIAPSDK.hideBanner ();


        GameMgr.Inst.m_ButtonUI.DOInit();
        if (GameMgr.Inst.Win) {
            // Award runs only when GameMgr reports a win, and it is started on this panel, so this
            // component runs the coroutine.
            StartCoroutine(GameMgr.Inst.Award());
        }
        GameMgr.Inst.m_AppWallButtonTwo.SetActive (false);


        // The hide is delayed 0.5 s and found by the method name "Hide".
        this.Invoke("Hide", 0.5f);
    }

    public void RateBtn_OnClick()
    {
        if (this.mIsPlayingEntryAnimation) {
            return;
        }

        AudioMgr.Inst.PlayButtonAudio();

        TallaFen.Tools.IAP.IxlatorIAPSDK.showRateApp ("com.ixlator.justrolling", "YOUR_APPLE_ID");

        AnalysisMgr.Inst.OnUIEvent("UI_End_Rate");

    }



    public void ShareBtn_OnClick()
    {
        if (this.mIsPlayingEntryAnimation) {
            return;
        }

        AudioMgr.Inst.PlayButtonAudio();
        GameMgr.Inst.TakeScreenShot();
        string _textToShare = GetShareText ();
        string _imagePathToShare = "cloud_ball.png";
        string _AppID = TallaFen.Tools.Shop.Shop.Inst.AppID;
        string _AppName = TallaFen.Tools.Shop.Shop.Inst.AppName;
        // The path from ShopScreenShotUtil, read after the screenshot call, replaces the literal
        // default as the shared image.
        _imagePathToShare = ShopScreenShotUtil.GetPicturePath ();
        _AppID = _imagePathToShare;
        TallaFen.Tools.IAP.IxlatorIAPSDK.shareApp (_textToShare, _imagePathToShare, _AppName, TallaFen.Tools.Shop.Shop.Inst.AppID);
        AnalysisMgr.Inst.OnUIEvent("UI_End_Share");
    }

    /// <summary>
    /// Has no entry-animation guard.
    /// </summary>
    public void AppwallBtn_OnClick()
    {
        AudioMgr.Inst.PlayButtonAudio();
        TallaFen.Tools.IAP.IxlatorIAPSDK.showAppWall ();
    }




    public void UpdateCoinText(bool pShowAnimation = false)
    {
        this.m_CoinCountText.text = GameData.Inst.Coins + "/" + 500;

        // A count-up sets the text itself, step by step up to the new total.
        bool tCounting = this.gameObject.activeInHierarchy && pShowAnimation && GameData.Inst.Coins > this.mCoin;
        // Same count-up rule as in EndUI: the coroutine reads mCoin before it is overwritten
        // below, and without a rise the text is set directly.
        if (this.gameObject.activeInHierarchy && pShowAnimation) {
            StartCoroutine(this.DoUpdateCoinText());
        }

        this.mCoin = GameData.Inst.Coins;
        if (!tCounting) this.m_CoinText.text  = this.mCoin.ToString();
    }

    /// <summary>
    /// Only FirstGiftCoin, GiftCoin and ShowGiftCountdown do anything here: each activates
    /// GameMgr's second app wall button when the SDK reports a fetched wall, and every other type
    /// leaves the panel unchanged.
    /// </summary>
    public void SetLotteryButton(RoundEndOperationType pOpType)
    {
        switch (pOpType) {
            case RoundEndOperationType.FirstGiftCoin:
            case RoundEndOperationType.GiftCoin: {
                    if (TallaFen.Tools.IAP.IxlatorIAPSDK.isSucFetchAppWall ()) {
                        GameMgr.Inst.m_AppWallButtonTwo.SetActive(true);
                    }
                }
                break;

            case RoundEndOperationType.ShowGiftCountdown: {
                    if (TallaFen.Tools.IAP.IxlatorIAPSDK.isSucFetchAppWall ()) {
                        GameMgr.Inst.m_AppWallButtonTwo.SetActive(true);
                    }

                }
                break;

            case RoundEndOperationType.Lottery: {
                    break;
                }

            case RoundEndOperationType.HeroTrial: {
                    break;
                }

            case RoundEndOperationType.ShowVideoAds: {
                    break;
                }

            case RoundEndOperationType.ShowImageAds: {
                    break;
                }

            default: {
                    break;
                }
        }

    }

    protected override void Awake()
    {
        base.Awake();
        this.mButtonIdleAnimators = this.GetComponentsInChildren<ButtonAnimator>(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        InitUI();
        this.mIsPlayingEntryAnimation = true;

        foreach (Animator tAnimator in this.m_ButtonAnimators) {
            tAnimator.gameObject.SetActive(true);
            tAnimator.SetTrigger("closed");
        }

        this.Invoke("StartIdleAnimation", this.m_EntryAnimationDuration);
    }

    /// <summary>
    /// Clears no labels; it only re-arms the start button and stops the idle loops.
    /// </summary>
    protected override void OnHide()
    {
        this.mIsPlayingExitAnimation = false;
        this.StopIdleAnimation();

        base.OnHide();
    }

    void InitUI()
    {

        // Refreshes the coins without a count-up; the animator objects are then deactivated so
        // OnShow can reactivate them.
        this.UpdateCoinText(false);

        foreach (Animator tAnimator in this.m_ButtonAnimators) {
            tAnimator.gameObject.SetActive(false);
            tAnimator.enabled = true;
        }

        this.SetLotteryButton(RoundMgr.Inst.OperationType);

        if(Localization.GetLanguage() == "CN"){
            if (this.m_ShareButtonImage.sprite != this.m_ButtonSprites.m_ShareSpriteCN) {
                this.m_ShareButtonImage.sprite = this.m_ButtonSprites.m_ShareSpriteCN;
            }
            if (this.m_RateButtonImage.sprite != this.m_ButtonSprites.m_RateSpriteCN) {
                this.m_RateButtonImage.sprite = this.m_ButtonSprites.m_RateSpriteCN;
            }
        }

    }

    void StartIdleAnimation()
    {
        this.mIsPlayingEntryAnimation = false;
        foreach (Animator tAnimator in this.m_ButtonAnimators) {
            tAnimator.enabled = false;
        }

        // The idle loops start only if Panel is still active when the delayed call runs.
        if (this.Panel.gameObject.activeInHierarchy) {
            foreach (ButtonAnimator tAnimator in this.mButtonIdleAnimators) {
                tAnimator.Begin();
            }
        }
    }

    void StopIdleAnimation()
    {
        Animator[] tAnimators = this.m_ButtonAnimators;

        foreach (Animator tAnimator in tAnimators) {
            tAnimator.enabled = true;
        }

        // Looks up the ButtonAnimators again, inactive ones included, instead of using the array
        // from Awake.
        ButtonAnimator[] tButtonAnimators = this.GetComponentsInChildren<ButtonAnimator>(true);

        foreach (ButtonAnimator tAnimator in tButtonAnimators) {
            tAnimator.Stop();
        }
    }

    /// <summary>
    /// Steps are 10% of the gap, truncated, minimum 1, every 0.1 s; for example, from 20 to 25 the
    /// step is 1 and the text shows 21 through 25.
    /// </summary>
    System.Collections.IEnumerator DoUpdateCoinText()
    {
        int tNewCoinCount = GameData.Inst.Coins;

        if (tNewCoinCount > this.mCoin) {
            int tIncrement = (int)((tNewCoinCount - this.mCoin) * 0.1f);
            tIncrement = tIncrement < 1 ? 1 : tIncrement;
            int tCoin = this.mCoin;

            while (tCoin < tNewCoinCount) {
                tCoin += tIncrement;
                if (tCoin > tNewCoinCount) {
                    tCoin = tNewCoinCount;
                }
                this.m_CoinText.text  = tCoin.ToString();
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    string GetShareText()
    {
        string result = Localization.GetText("Text_Share");
        // Puts the round's score in place of each "**".
        result = result.Replace("**", RoundData.Inst.Score.ToString());
        return result;
    }
}
