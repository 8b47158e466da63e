/*
 * Drives the end-of-round panel. OnShow calls InitUI to fill the score, best score and coin texts
 * and to set up the lottery button for RoundMgr.Inst.OperationType, then plays the buttons' entry
 * animation; after m_EntryAnimationDuration it hands the buttons to idle ButtonAnimator loops.
 * While the entry flag is set, most button handlers return at once. The lottery button reads the
 * operation type, ends the round through RoundMgr, and then either starts a timed gift sequence or
 * hides the canvas for the lottery panel; the gift sequence is OnGiftBegin, then OnGiftFinished
 * through Invoke, with a coin count-up. OnHide clears labels, the countdown, the gift effect and
 * the idle loops so the next show starts fresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EndUI : GameUIPanel {
    public Text m_ScoreText;

    public Text m_CoinText;

    public Text m_BestScoreText;

    public Text m_BestScoreTextCN;

    public Text m_CoinCountText;

    public Text m_NewRecord;

    public Text m_GiftAdsLabel;

    public Text m_GiftCoinLabel;

    public Text m_CountdownLabel;

    public Image m_LotteryButtonImage;

    public Image m_ShareButtonImage;

    public Image m_RateButtonImage;

    public Image m_NewRecordImageCN;

    public Image m_BestImageCN;

    public GameUIPanel m_StartUIPanel;

    public GameUIPanel m_SwitchPanel;

    public GameUIPanel m_CheckpointUI;

    public RectTransform m_LotteryPanel;

    public CountDown m_Countdown;

    public ParticleSystem m_GiftEffect;

    /// <summary>
    /// Seconds from OnShow until StartIdleAnimation runs; for that long mIsPlayingEntryAnimation
    /// makes the button handlers ignore clicks.
    /// </summary>
    public float m_EntryAnimationDuration = 1.5f;

    /// <summary>
    /// Seconds OnGiftBegin waits before OnGiftFinished reveals the coin label and counts the coins
    /// up.
    /// </summary>
    public float m_GiftAnimationDuration = 3.5f;

    /// <summary>
    /// Entry animators: activated and triggered in OnShow, disabled once the idle loops start,
    /// re-enabled in StopIdleAnimation.
    /// </summary>
    public Animator[] m_ButtonAnimators;

    public Animator m_LotteryButtonAnimator;

    public LotteryBtnSprites m_ButtonSprites;

    /// <summary>
    /// Set in OnShow and cleared in StartIdleAnimation; every click handler except
    /// Checkpoint_OnClick and AppwallBtn_OnClick checks it.
    /// </summary>
    bool mIsPlayingEntryAnimation;

    /// <summary>
    /// Set by StartBtn_OnClick so a second tap in the 0.5 s before Hide does nothing; OnHide clears
    /// it.
    /// </summary>
    bool mIsPlayingExitAnimation;

    bool mInited;

    /// <summary>
    /// Filled once in Awake, inactive children included, and used to start the idle loops.
    /// </summary>
    ButtonAnimator[] mButtonIdleAnimators;

    /// <summary>
    /// Coin total last shown; DoUpdateCoinText counts up from it, so it must be overwritten only
    /// after that coroutine has started.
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

        // Switches to the start panel now; this panel hides itself only after the 0.5 s delay
        // below, which Invoke finds by the method name "Hide".
        this.m_SwitchPanel.Show(this.m_StartUIPanel);

        GameMgr.Inst.m_AppWallButton.SetActive(false);


        this.Invoke("Hide", 0.5f);
    }

    /// <summary>
    /// Only the entry animation blocks this; unlike StartBtn_OnClick it still works during the exit
    /// delay.
    /// </summary>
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
    /// Has no entry-animation guard and hides this panel at once rather than after a delay; it
    /// activates the checkpoint object before calling Show on it and stamps GameMgr.timeNow with
    /// the current local time.
    /// </summary>
    public void Checkpoint_OnClick()
    {
        this.m_CheckpointUI.gameObject.SetActive (true);
        AudioMgr.Inst.PlayButtonAudio();
        GameData.Inst.LevelRoundWhether = true;
        this.Hide();
        GameMgr.Inst.timeNow = System.DateTime.Now;
        GameMgr.Inst.CloseWhether();
        this.m_CheckpointUI.Show(this.m_StartUIPanel);
    }

    public void LotteryButton_OnClick()
    {
        if (this.mIsPlayingEntryAnimation) {
            return;
        }

        AudioMgr.Inst.PlayButtonAudio();
        // The type is read before OnRoundEnded; the ShowGiftCountdown case reads it again after
        // that call and starts a gift only if it now reads GiftCoin.
        RoundEndOperationType tOpType = RoundMgr.Inst.OperationType;
        RoundMgr.Inst.OnRoundEnded();
        switch (tOpType) {
            case RoundEndOperationType.FirstGiftCoin: {
                    // The number only sets the "+500" label text; OnGiftBegin adds no coins, and
                    // the later count-up shows whatever GameData.Inst.Coins holds.
                    this.OnGiftBegin(500);
                    break;
                }

            case RoundEndOperationType.GiftCoin: {
                    this.OnGiftBegin(10);
                    break;
                }

            case RoundEndOperationType.Lottery: {
                    this.JumpToShop();
                    // The coin text is refreshed without a count-up after switching to the lottery
                    // panel.
                    this.UpdateCoinText(false);
                    break;
                }

            case RoundEndOperationType.HeroTrial: {
                    this.JumpToShop();
                    break;
                }

            case RoundEndOperationType.ShowGiftCountdown: {
                    tOpType = RoundMgr.Inst.OperationType;

                    if (tOpType == RoundEndOperationType.GiftCoin) {
                        OnGiftBegin(10);
                    }
                    break;
                }

            default:
                break;
        }
    }


    public void AppwallBtn_OnClick()
    {


        AudioMgr.Inst.PlayButtonAudio();

        TallaFen.Tools.IAP.IxlatorIAPSDK.showAppWall ();



    }






    public void UpdateCoinText(bool pShowAnimation = false)
    {
        // Shown as the current coins over a fixed 500 and always set at once, with no count-up.
        this.m_CoinCountText.text = GameData.Inst.Coins + "/" + 500;

        // A count-up sets the text itself, step by step up to the new total.
        bool tCounting = this.gameObject.activeInHierarchy && pShowAnimation && GameData.Inst.Coins > this.mCoin;
        // The coroutine runs up to its first yield straight away and reads mCoin before the line
        // below overwrites it; for example, mCoin 40 and Coins 100 count up from 40, while with no
        // rise the coroutine ends at once and the text is set directly.
        if (this.gameObject.activeInHierarchy && pShowAnimation) {
            StartCoroutine(this.DoUpdateCoinText());
        }

        this.mCoin = GameData.Inst.Coins;
        if (!tCounting) this.m_CoinText.text  = this.mCoin.ToString();
    }

    /// <summary>
    /// Both gift types use the gift sprite and reveal the app wall button when the SDK reports a
    /// fetched wall. ShowGiftCountdown also starts m_Countdown for RoundMgr.Inst.GiftLoopTime, and
    /// ShowVideoAds requests a video and shows the ads label. ShowImageAds and any unlisted type
    /// disable the button image, which InitUI re-enables on the next show.
    /// </summary>
    public void SetLotteryButton(RoundEndOperationType pOpType)
    {
        switch (pOpType) {
            case RoundEndOperationType.FirstGiftCoin:
            case RoundEndOperationType.GiftCoin: {
                    this.m_LotteryButtonImage.sprite = this.m_ButtonSprites.m_GiftSprite;
                    if (TallaFen.Tools.IAP.IxlatorIAPSDK.isSucFetchAppWall ()) {
                        GameMgr.Inst.m_AppWallButton.SetActive(true);
                    }
                }
                break;

            case RoundEndOperationType.ShowGiftCountdown: {
                    if (TallaFen.Tools.IAP.IxlatorIAPSDK.isSucFetchAppWall ()) {
                        GameMgr.Inst.m_AppWallButton.SetActive(true);
                    }
                    this.m_LotteryButtonImage.sprite = this.m_ButtonSprites.m_GiftSprite;
                    this.m_CountdownLabel.enabled = true;
                    this.m_Countdown.Begin(RoundMgr.Inst.GiftLoopTime);

                }
                break;

            case RoundEndOperationType.Lottery: {
                    this.m_LotteryButtonImage.sprite = this.m_ButtonSprites.m_LotterySprite;
                    break;
                }

            case RoundEndOperationType.HeroTrial: {
                    this.m_LotteryButtonImage.sprite = this.m_ButtonSprites.m_TrialSprite;
                    break;
                }

            case RoundEndOperationType.ShowVideoAds: {
                    TallaFen.Tools.IAP.IxlatorIAPSDK.fetchIncentivizedVideo ();
                    this.m_LotteryButtonImage.sprite = this.m_ButtonSprites.m_AdsSprite;
                    this.m_GiftAdsLabel.text = this.m_ButtonSprites.ShowAdsText;
                    break;
                }

            case RoundEndOperationType.ShowImageAds: {
                    this.m_LotteryButtonImage.enabled = false;
                    break;
                }

            default: {
                    this.m_LotteryButtonImage.enabled = false;
                    break;
                }
        }

    }

    /// <summary>
    /// Hides the whole canvas, then shows m_LotteryPanel only when GameMgr reports the lottery
    /// enabled and hides it otherwise.
    /// </summary>
    public void JumpToShop()
    {
        this.m_Canvas.gameObject.SetActive(false);
        this.SetLotteryPanel();
    }

    /// <summary>
    /// Ignored once the panel is hidden. On success it swaps in the finished sprite, plays the
    /// effect, counts the coins up and shows "+pCoin"; on failure it hides the lottery panel, which
    /// InitUI reactivates on the next show.
    /// </summary>
    public void OnVideoAdsFinished(bool pSucceded, int pCoin = 0)
    {
        if (!this.mVisible) {
            return;
        }

        if (pSucceded) {
            this.m_LotteryButtonImage.sprite = this.m_ButtonSprites.m_AdsFinishedSprite;
            AudioMgr.Inst.PlayVideoAdsFinishedAudio();
            this.m_GiftEffect.Play();

            this.UpdateCoinText(true);
            this.m_GiftAdsLabel.text = string.Empty;

            this.m_GiftCoinLabel.enabled = true;
            this.m_GiftCoinLabel.text = "+" + pCoin;
        } else {
            this.m_LotteryPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The "+N" label is filled but kept hidden during the "Gift" animation; OnGiftFinished,
    /// invoked by name after m_GiftAnimationDuration, reveals it.
    /// </summary>
    public void OnGiftBegin(int pCoinIncrement = 10)
    {
        AudioMgr.Inst.PlayGiftFinishedAudio();
        this.m_LotteryButtonAnimator.SetTrigger("Gift");
        this.m_GiftCoinLabel.enabled = false;
        this.m_GiftCoinLabel.text = "+" + pCoinIncrement;
        this.Invoke("OnGiftFinished", this.m_GiftAnimationDuration);
    }

    public void OnGiftFinished()
    {
        // A hide during the gift delay leaves the label hidden and skips the count-up.
        if (!this.mVisible) {
            return;
        }

        this.UpdateCoinText(true);
        this.m_GiftEffect.Play();
        this.m_LotteryButtonImage.sprite = this.m_ButtonSprites.m_AdsFinishedSprite;
        this.m_LotteryButtonAnimator.SetTrigger("Normal");
        this.m_GiftCoinLabel.enabled = true;
    }

    protected override void Awake()
    {
        base.Awake();
        this.mButtonIdleAnimators = this.GetComponentsInChildren<ButtonAnimator>(true);
    }

    /// <summary>
    /// InitUI deactivates the button animator objects first, so each show reactivates them and
    /// fires "closed" before the idle hand-off is scheduled.
    /// </summary>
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

    protected override void OnHide()
    {
        // Clearing the exit flag lets StartBtn_OnClick work again on the next show.
        this.mIsPlayingExitAnimation = false;
        this.StopIdleAnimation();
        this.m_GiftCoinLabel.text = string.Empty;
        this.m_GiftAdsLabel.text = string.Empty;
        this.m_CountdownLabel.text = string.Empty;
        this.m_CountdownLabel.enabled = false;
        this.m_Countdown.Stop();

        if (this.m_GiftEffect.isPlaying) {
            this.m_GiftEffect.Stop();
        }

        base.OnHide();
    }

    void InitUI()
    {
        this.m_ScoreText.text = RoundData.Inst.Score.ToString();
        // SetLotteryButton may have disabled this image last time, and JumpToShop or a failed
        // video may have hidden the lottery panel, so both are restored before the button is set
        // up again.
        this.m_LotteryButtonImage.enabled = true;
        this.SetRecordLabels();
        this.UpdateCoinText(false);

        foreach (Animator tAnimator in this.m_ButtonAnimators) {
            tAnimator.gameObject.SetActive(false);
            tAnimator.enabled = true;
        }

        if (!this.m_LotteryPanel.gameObject.activeInHierarchy) {
            this.m_LotteryPanel.gameObject.SetActive(true);
        }

        // Returns a button left in its gift animation to the normal state.
        this.m_LotteryButtonAnimator.SetTrigger("Normal");
        this.SetLotteryButton(RoundMgr.Inst.OperationType);

        // Only the CN language swaps in the CN share and rate sprites; nothing here swaps them
        // back for other languages.
        if(Localization.GetLanguage() == "CN"){
            if (this.m_ShareButtonImage.sprite != this.m_ButtonSprites.m_ShareSpriteCN) {
                this.m_ShareButtonImage.sprite = this.m_ButtonSprites.m_ShareSpriteCN;
            }
            if (this.m_RateButtonImage.sprite != this.m_ButtonSprites.m_RateSpriteCN) {
                this.m_RateButtonImage.sprite = this.m_ButtonSprites.m_RateSpriteCN;
            }
        }
            
    }

    void SetRecordLabels()
    {
        this.m_NewRecord.enabled = false;

            this.m_BestScoreText.text = Localization.GetText("UI_Best") + GameData.Inst.BestScore.ToString();

            // The new-best text is loaded once, while empty, and kept on later shows; the label is
            // shown only when RoundData marks the round as a new record.
            if (string.IsNullOrEmpty(this.m_NewRecord.text)) {
                this.m_NewRecord.text = Localization.GetText("UI_NewBest");
            }

            if (RoundData.Inst.IsNewRecord) {
                this.m_NewRecord.enabled = true;
            } else {
                this.m_NewRecord.enabled = false;
            }


    }

    void SetLotteryPanel()
    {
        if (GameMgr.Inst.IsLotteryEnabled) {
            this.m_LotteryPanel.gameObject.SetActive(true);
        } else {
            this.m_LotteryPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ends the click guard and disables the entry Animators before starting the idle loops; the
    /// loops start only if Panel is still active, in case the panel was hidden during the delay.
    /// </summary>
    void StartIdleAnimation()
    {
        this.mIsPlayingEntryAnimation = false;

        foreach (Animator tAnimator in this.m_ButtonAnimators) {
            tAnimator.enabled = false;
        }

        if (this.Panel.gameObject.activeInHierarchy) {
            foreach (ButtonAnimator tAnimator in this.mButtonIdleAnimators) {
                tAnimator.Begin();
            }
        }
    }

    /// <summary>
    /// Re-enables the entry Animators and stops every ButtonAnimator found now under this object,
    /// inactive ones included, rather than the array cached in Awake.
    /// </summary>
    void StopIdleAnimation()
    {
        Animator[] tAnimators = this.m_ButtonAnimators;

        foreach (Animator tAnimator in tAnimators) {
            tAnimator.enabled = true;
        }

        ButtonAnimator[] tButtonAnimators = this.GetComponentsInChildren<ButtonAnimator>(true);

        foreach (ButtonAnimator tAnimator in tButtonAnimators) {
            tAnimator.Stop();
        }
    }

    /// <summary>
    /// The step is 10% of the gap, truncated, at least 1, one step per 0.1 s of scaled time, with
    /// the last step clamped to the total; for example, 40 to 135 gives a gap of 95 and a step of
    /// 9, so ten steps reach 130 and the eleventh clamps to 135.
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
        // Every "**" in the localized share text is replaced by the round's score.
        string result = Localization.GetText("Text_Share");
        result = result.Replace("**", RoundData.Inst.Score.ToString());
        return result;
    }
}
