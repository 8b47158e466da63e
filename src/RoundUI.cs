/*
 * Runs the in-round HUD: OnShow fills the score and coin texts and, when a level starts, pauses
 * the game behind a countdown. Update advances that countdown in unscaled time; when it reaches
 * zero, SetState returns to Normal and GameMgr resumes. SetState mirrors each state to
 * GameMgr.m_StateStatus as 1, 2 or 3 and toggles the pause button and countdown text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundUI : GameUIPanel {
    /// <summary>
    /// Numbered from 1 so the values match the integers SetState writes to GameMgr.m_StateStatus.
    /// </summary>
    private enum StateStatus {
        Normal = 1,
        Paused,
        Countdown,
    }

    public Text m_ScoreUI;
    public Text m_DistanceUI;
    public Text m_CoinText;
    public Text m_CountdownText;
    public Button m_PauseButton;

    private const int COUNTDOWN_COUNT = 3;
    /// <summary>
    /// Unscaled seconds per countdown step, so counting down from 3 takes about 1.5 s.
    /// </summary>
    private const float COUNTDOWN_INTERVAL = 0.5f;
    private const string PAUSED_TEXT_KEY = "Paused";

    private StateStatus mState = StateStatus.Normal;
    private Animator mScoreAnimator;


    /// <summary>
    /// Fetched from m_ScoreUI on first use and then cached.
    /// </summary>
    private Animator ScoreAnimator
    {
        get
        {
            if (this.mScoreAnimator == null)
            {
                this.mScoreAnimator = this.m_ScoreUI.GetComponent<Animator>();
            }
            return this.mScoreAnimator;
        }
    }
    private BallController mHeroCtrl;

    private float mTimeElapsed = 0;

    private int mCountDown = COUNTDOWN_COUNT;

    protected override void OnShow()
    {
        this.mHeroCtrl = GameMgr.Inst.m_HeroController;
            if (GameMgr.Inst.LevelStart) {
                this.SetScore(RoundData.Inst.Percent.ToString() + "%");
            } else {
                // Looks up a prepared string with the score as the index, so the score must lie
                // within that table.
                this.SetScore(Utility<int>.CatchedStrings[RoundData.Inst.Score]);

            }
        this.SetCoin(GameData.Inst.Coins.ToString());
        this.mCountDown = COUNTDOWN_COUNT;

            if (GameMgr.Inst.LevelStart) {
                SetState(StateStatus.Countdown);
                // The game stays paused until PlayCountdownAnimation reaches zero.
                GameMgr.Inst.Pause();
            }

        base.OnShow();
    }

    public void SetScore(string pScoreText)
    {
        this.m_ScoreUI.text = pScoreText;

        // The score animation plays only outside level mode.
        if (!GameMgr.Inst.LevelStart) {
            this.ScoreAnimator.SetTrigger("Score");
        }

    }

    public void SetCoin(string pCoinText)
    {
        if (this.m_CoinText != null)
        {
            this.m_CoinText.text = pCoinText;
        }
    }

    public void SetDistance(string pDistanceText)
    {
        if (this.m_DistanceUI != null)
        {
            this.m_DistanceUI.text = pDistanceText;
        }
    }

    public void Pause()
    {
        SetState(StateStatus.Paused);
    }

    /// <summary>
    /// Resuming goes through the countdown; the game restarts only when it ends.
    /// </summary>
    public void Resume()
    {
        AudioMgr.Inst.PlayButtonAudio();
        SetState(StateStatus.Countdown);
    }

    public void ShowPauseButton()
    {
        this.m_PauseButton.gameObject.SetActive(true);
    }

    public void HidePauseButton()
    {
        this.m_PauseButton.gameObject.SetActive(false);
    }

    public void ShowCountdown()
    {
        this.m_CountdownText.text = this.mCountDown.ToString();
        this.m_CountdownText.gameObject.SetActive(true);
    }

    public void HideCountdown()
    {
        this.m_CountdownText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the controller cached in OnShow, so OnShow must have run first.
    /// </summary>
    public void SceneClicked()
    {
        this.mHeroCtrl.TurnBall();
    }

   

    void SetState(StateStatus pState)
    {
        this.mState = pState;
        // Every state change restarts the timer and the count.
        this.mTimeElapsed = 0;
        this.mCountDown = COUNTDOWN_COUNT;

        if (this.mState == StateStatus.Paused) {
            GameMgr.Inst.m_StateStatus = 2;
            this.HideCountdown();
            this.ShowPauseButton();
        } else if (this.mState == StateStatus.Countdown) {
            GameMgr.Inst.m_StateStatus = 3;
            this.HidePauseButton();
            this.ShowCountdown();
        } else if (this.mState == StateStatus.Normal) {
            GameMgr.Inst.m_StateStatus = 1;
            this.HideCountdown();
            this.HidePauseButton();
        }
    }

    void PlayCountdownAnimation()
    {
        // Unscaled time keeps counting whatever the time scale while paused; the leftover past 0.5
        // s carries over, and at most one step is taken per frame.
        this.mTimeElapsed += Time.unscaledDeltaTime;

        if (this.mTimeElapsed >= COUNTDOWN_INTERVAL) {
            this.mTimeElapsed -= COUNTDOWN_INTERVAL;
            --this.mCountDown;
            this.m_CountdownText.text = this.mCountDown.ToString();
        }

        if (this.mCountDown <= 0) {
            this.SetState(StateStatus.Normal);
            GameMgr.Inst.Resume();
            this.mCountDown = COUNTDOWN_COUNT;
        }
    }

    void Update()
    {
        if (this.mState == StateStatus.Countdown) {
            PlayCountdownAnimation();
        }
    }
}
