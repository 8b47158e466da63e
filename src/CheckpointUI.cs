/*
 * Runs the level-select panel: a live countdown to local midnight, the coin total, and a count of
 * cleared levels out of 99. The start buttons load the level or challenge data, write the chosen
 * indices and mode flags into GameMgr, start the round, set the saved scroll offset and hide the
 * panel. Showing the panel saves the config and scrolls the list back to GameData.SlidingArea.
 * Coin changes can count up gradually through a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CheckpointUI : GameUIPanel
{
    const string STRMASK = "00";               // 字符串掩码，用作补零操作

    [HideInInspector]
    public CSVFileHelper csv = new CSVFileHelper();
    private bool mIsFadingOut = false;
    public float m_FadeAnimationDuration = 2f;  // 淡入淡出动画间隔	
    public Text m_CoinText;
    public CSVFileHelper m_CSVFileHelper;
    public GameObject m_SlidingArea;
    public GameObject m_Daojishi;
    public GameObject m_JingDu;

    private int mCoin;

    private void FixedUpdate()
    {
        System.DateTime now = System.DateTime.Now;
        // Seconds left until local midnight. For example, at 13:45:30 this gives 86400 - 49530 =
        // 36870, displayed as "10:14:30".
        int resttime = 86400 - (now.Hour * 3600 + now.Minute * 60 + now.Second);
        int h = resttime / 3600;
        int m = (resttime - h * 3600)/60;
        int s = resttime - h * 3600 - m * 60;
        m_Daojishi.GetComponent<Text>().text = h.ToString(STRMASK) + ":" + m.ToString(STRMASK) + ":" + s.ToString(STRMASK);
    }

    public void BackBtn_OnClick()
    {
        AudioMgr.Inst.PlayButtonAudio();
        GameMgr.Inst.Reset();
        GameData.Inst.SlidingArea = -4898 + 321 * (GameMgr.Inst.m_LevelPlayerNum / 3);

        if (!TallaFen.Tools.Shop.Shop.Inst.IsNoAds)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.showBanner();
        }
        this.Back();
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 开始挑战按钮
    /// </summary>
    /// <param name="LevelNum"></param>
    public void StartChallengeBtn_OnClick(int LevelNum)
    {
        // Buttons 1–3 map to today's three picks; any other value is used as a challenge index
        // directly.
        switch (LevelNum)
        {
            case 1:
                LevelNum = GameData.Inst.LevelChallengeNum[0];
                break;
            case 2:
                LevelNum = GameData.Inst.LevelChallengeNum[1];
                break;
            case 3:
                LevelNum = GameData.Inst.LevelChallengeNum[2];
                break;
        }

        m_CSVFileHelper.InitChallenge(LevelNum);

        if (mIsFadingOut)
            return;

        mIsFadingOut = true;
        GameMgr.Inst.m_ChallengeNum = LevelNum;
        // A level number of 0 is what ButtonUI.ShowCollidingEffect reads as challenge mode.
        GameMgr.Inst.m_LevelNum = 0;
        GameMgr.Inst.LevelReset();
        mIsFadingOut = false;
        GameMgr.Inst.LevelStart = true;
        GameMgr.Inst.ChallengeStart = true;
        GameMgr.Inst.StartLevelRound(LevelNum);

        AudioMgr.Inst.PlayButtonAudio();
        GameData.Inst.SlidingArea = -4898 + 321 * (GameMgr.Inst.m_LevelPlayerNum / 3);
        this.OnHide();
        this.gameObject.SetActive(false);
        if (!TallaFen.Tools.Shop.Shop.Inst.IsNoAds)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.showBanner();
        }
    }
    /// <summary>
    /// 开始按钮
    /// </summary>
    /// <param name="levelNum"></param>
    public void StartBtn_OnClick(int levelNum)
    {
        m_CSVFileHelper.InitLevel(levelNum);

        if (mIsFadingOut)
            return;

        mIsFadingOut = true;
        GameMgr.Inst.m_LevelNum = levelNum;
        GameMgr.Inst.m_ChallengeNum = 0;
        GameMgr.Inst.LevelReset();
        mIsFadingOut = false;
        GameMgr.Inst.LevelStart = true;
        GameMgr.Inst.ChallengeStart = false;
        GameMgr.Inst.StartLevelRound(levelNum);

        AudioMgr.Inst.PlayButtonAudio();
        // Unlike the back and challenge buttons, this uses the chosen level itself, not
        // m_LevelPlayerNum, so the list reopens at that level's row.
        GameData.Inst.SlidingArea = -4898 + 321 * (levelNum / 3);
        this.OnHide();
        this.gameObject.SetActive(false);
        if (!TallaFen.Tools.Shop.Shop.Inst.IsNoAds)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.showBanner();
        }
    }

    public void JingDu()
    {
        // Only flag [0] (cleared) counts toward progress, formatted with two digits, for example
        // "07/99".
        int starCount = GameData.Inst.Stars.Count;
        GameMgr.Inst.m_JingDu = 0;
        for (int i = 0; i < starCount; ++i)
        {
            if (GameData.Inst.Stars[i][0])
            {
                ++GameMgr.Inst.m_JingDu;
            }
        }
        m_JingDu.GetComponent<Text>().text = GameMgr.Inst.m_JingDu.ToString(STRMASK) + "/99";
    }

    protected override void OnShow()
    {

        ConfigHelper.SaveConfig();
        mCoin = GameData.Inst.Coins;
        m_CoinText.text = mCoin.ToString();
        JingDu();
        // The list is restored to the scroll offset saved by the start and back buttons.
        Vector3 tempVec = m_SlidingArea.transform.localPosition;
        tempVec.y = GameData.Inst.SlidingArea;
        m_SlidingArea.transform.localPosition = tempVec;
        TallaFen.Tools.IAP.IxlatorIAPSDK.hideBanner();
        base.OnShow();
    }

    private IEnumerator DoUpdateCoinText()
    {
        int newCoinCount = GameData.Inst.Coins;
        if (newCoinCount > mCoin)
        {
            // The count-up takes about ten steps of 0.1 s, at least one coin per step. For
            // example, going from 100 to 157 uses steps of 5 and clamps on the twelfth.
            int increment = (int)((newCoinCount - mCoin) * 0.1f);
            increment = (increment < 1) ? 1 : increment;

            int coin = mCoin;
            while (coin < newCoinCount)
            {
                coin += increment;
                if (coin > newCoinCount)
                    coin = newCoinCount;

                AudioMgr.Inst.PlayTiaoCoin();
                m_CoinText.text = coin.ToString();
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    public void UpdateCoinText()
    {
        // A count-up sets the text itself, step by step up to the new total.
        bool tCounting = this.gameObject.activeInHierarchy && GameData.Inst.Coins > mCoin;
        if (this.gameObject.activeInHierarchy)
        {
            // StartCoroutine runs DoUpdateCoinText at once up to its first yield, so the coroutine
            // reads the old mCoin before the next line overwrites it.
            StartCoroutine(DoUpdateCoinText());
        }
        mCoin = GameData.Inst.Coins;
        if (!tCounting) m_CoinText.text = mCoin.ToString();
    }
}
