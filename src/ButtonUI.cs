/*
 * Builds the level-select and daily-challenge buttons from saved star flags. Start loads the CSV
 * tables, sizes the star lists from their row counts, loads the config, rolls a new trio of
 * challenges when the date has changed, and then styles every level button and the three challenge
 * buttons. Both styling passes work through the shared fields mLevelNum and mChallengeNum, so each
 * loop sets those fields before calling the worker and then restores them from GameMgr. DOInit
 * refreshes only the current entry, plus the next level in normal play. The coin-burst effect and
 * jingle are shown and hidden as a pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUI : MonoBehaviour
{
    public Image[] m_Image;
    public Text[] m_TextNum;
    public Image[] m_ChallengeImage;

    private int mLevelNum;
    private int mChallengeNum;
    
    public Sprite m_Sprite;
    public Sprite m_SpriteZero;
    public Sprite m_SpriteOne;
    public Sprite m_SpriteTwo;
    public Sprite m_SpriteThree;

	public GameObject test;

    private GetCoinEffect effect;
    private AudioSource TiaoCoin;
	void Start()
	{
        // The CSV tables must be loaded before Init, because Init sizes the star lists from their
        // row counts.
        CSVFileHelper.LoadCSV_toString();
        CSVFileHelper.LoadCSVTwo_toString();//加载CSV文件

        Init();
        ConfigHelper.LoadConfig();
		
        GameMgr.Inst.WhetherLevelRound();
		// This runs after Init because clearing the old picks indexes ChallengeStars.
		ChallengeRefresh();

        Init_UI();
        // The scroll offset steps by 321 per row of three. For example, m_LevelPlayerNum 7 gives 7
        // / 3 = 2 and -4898 + 642 = -4256.
        GameData.Inst.SlidingArea = -4898 + 321 * (GameMgr.Inst.m_LevelPlayerNum/3);

        // 挑战初始化
        Init_ChallengeUI();

        GameMgr.Inst.m_CheckpointUI.gameObject.SetActive(false);
	}

    private void Init_ChallengeUI()
    {
        // Each of the three daily picks is styled in turn through the shared mChallengeNum.
        for (int i = 0; i < 3; i++)
        {
            // 遍历
            switch (i)
            {
                case 0:
                    mChallengeNum = GameData.Inst.LevelChallengeNum[0];
                    break;
                case 1:
                    mChallengeNum = GameData.Inst.LevelChallengeNum[1];
                    break;
                case 2:
                    mChallengeNum = GameData.Inst.LevelChallengeNum[2];
                    break;
            }

            // 具体初始化操作
            DOInit_ChallengeUI();
        }
        // 重新赋值
        mChallengeNum = GameMgr.Inst.m_ChallengeNum;
    }

    private void Init_UI()
    {
        // The loop walks levels 0 upward from mLevelNum, one per saved star entry. Once the index
        // reaches 99, every remaining pass styles index 99, which DOInit_UI leaves unstyled.
        for (int i = 0, count = GameData.Inst.Stars.Count; i < count; ++i)
        {
            DOInit_UI();
            ++mLevelNum;

            if (mLevelNum >= 99)
            {
                mLevelNum = 99;
            }
        }

        // This restores the current level after the sweep moved mLevelNum past it.
        mLevelNum = GameMgr.Inst.m_LevelNum;
    }
		

    private void Init()
    {
        /*******************************初始化数据结构，只有新游戏时，其他时候都在存储中读******************************/

        if (GameData.Inst.Stars == null)
        {
            // Each entry holds four flags: [0] marks the level cleared, and [1] to [3] are the
            // three earnable stars.
            GameData.Inst.Stars = new System.Collections.Generic.List<bool[]>();
            for (int i = 0; i < CSVFileHelper.mLevelDataList.Count; i++)
            {
                GameData.Inst.Stars.Add(new bool[4]);
            }
        }

        if (GameData.Inst.ChallengeStars == null)
        {
            GameData.Inst.ChallengeStars = new System.Collections.Generic.List<bool[]>();
            for (int i = 0; i < CSVFileHelper.mLevelChallengeDataList.Count; i++)
            {
                GameData.Inst.ChallengeStars.Add(new bool[4]);
            }
        }
    }

    /// <summary>
    /// Restyles just the current entry after play. In normal play the next level is styled too,
    /// because clearing this one may unlock it.
    /// </summary>
    public void DOInit()
    {
        mLevelNum = GameMgr.Inst.m_LevelNum;
        mChallengeNum = GameMgr.Inst.m_ChallengeNum;

        if (GameMgr.Inst.ChallengeStart)
        {
            DOInit_ChallengeUI();
        }
        else
        {
            DOInit_UI();
            // The next index would be 99 or beyond, which has no styling, so the method stops
            // here.
            if (mLevelNum >= 98)
                return;
            mLevelNum += 1;
            DOInit_UI();
        }
    }

	private void ChallengeRefresh()
	{
		GameMgr.Inst.timeNow = System.DateTime.Now;
		//上一次更新的时间
		System.DateTime tempTimeLast = GameMgr.Inst.timeLast;

		string tempTimeNowToStr = GameMgr.Inst.timeNow.ToString("yyyy-MM-dd");
		string tempTimeLastToStr = tempTimeLast.ToString("yyyy-MM-dd");
		
		// Comparing the dates as "yyyy-MM-dd" text means the challenges reset at the first Start
		// on a new calendar day, not 24 hours after the last reset.
		if (tempTimeNowToStr != tempTimeLastToStr)
		{
			// 第二天更新挑战列表页面
			if (GameData.Inst.LevelChallengeNum != null)  // 仅限GameData.Inst.LevelChallengeNum不是第一次赋值
			{
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						// The flags of yesterday's three picks are cleared so those challenges can
						// be earned again.
						GameData.Inst.ChallengeStars[GameData.Inst.LevelChallengeNum[i]][j] = false;
					}
				}
			}
			
			if (GameData.Inst.LevelChallengeNum == null)
			{
                GameData.Inst.LevelChallengeNum = new int[3];
			}
            // 随机挑战列表三个数
            GameData.Inst.LevelChallengeNum[0] = Random.Range(0, 10);
			GameData.Inst.LevelChallengeNum[1] = Random.Range(10, 20);
			GameData.Inst.LevelChallengeNum[2] = Random.Range(20, 30);
			GameMgr.Inst.timeLast = GameMgr.Inst.timeNow;


        }
	}

    private void DOInit_ChallengeUI()
    {
        int tempStars = 0;
        for (int i = 0; i < 4; i++)
        {
            // Challenge flags are counted like level flags, but every flag counts, including [0].
            if (GameData.Inst.ChallengeStars != null && GameData.Inst.ChallengeStars[mChallengeNum][i])
            {
                ++tempStars;
            }
        }

        Sprite tempSprite = null;
        Color tempColor = Color.white;
        switch (tempStars)
        {
            // Zero flags and one flag share a sprite; only the text colour (white or yellow) tells
            // them apart.
            case 0:
                // 锁住状态
                tempSprite = m_SpriteZero;
                tempColor = Color.white;
                break;
            case 1:
                // 无星
                tempSprite = m_SpriteZero;
                tempColor = Color.yellow;
                break;
            case 2:
                tempSprite = m_SpriteOne;
                tempColor = Color.yellow;
                break;
            case 3:
                tempSprite = m_SpriteTwo;
                tempColor = Color.yellow;
                break;
            case 4:
                tempSprite = m_SpriteThree;
                tempColor = Color.yellow;
                break;
        }

        // The band of the pick selects the button. For example, challenge 17 maps to index 1, the
        // second challenge button.
        int tempIndex = mChallengeNum / 10;
        m_TextNum[tempIndex].color = tempColor;
        m_ChallengeImage[tempIndex].sprite = tempSprite;
    }

    private void DOInit_UI()
    {
        // 刷新小于mLevelNum的d的按钮
        int tempStars = 0;

        // 解锁判断
        if (mLevelNum == 0 || GameData.Inst.Stars[mLevelNum - 1][0])
        {
            tempStars = 1;
            for (int i = 1; i < 4; i++)
            {
                if (mLevelNum == 0)
                {
                    // This is written for every unlocked level, so after Init_UI sweeps upward it
                    // holds the highest unlocked index walked, minus one (or 0). Start uses that
                    // value for the scroll offset.
                    GameMgr.Inst.m_LevelPlayerNum = 0;
                }
                else
                {
                    GameMgr.Inst.m_LevelPlayerNum = mLevelNum - 1;
                }
                
                if (GameData.Inst.Stars != null && GameData.Inst.Stars[mLevelNum][i])
                    tempStars++;
            }
        }
        
        // 按钮样式的赋予        
        Sprite tempSprite = null;
        if (mLevelNum != 99)
        {
            switch (tempStars)
            {
                case 0:
                    // 锁住状态
                    tempSprite = m_Sprite;
                    // Locked buttons get the locked sprite and are made unclickable.
                    m_Image[mLevelNum].GetComponent<Button>().enabled = false;
                    break;
                case 1:
                    // 无星
                    tempSprite = m_SpriteZero;
                    m_Image[mLevelNum].GetComponent<Button>().enabled = true;
                    break;
                case 2:
                    tempSprite = m_SpriteOne;
                    m_Image[mLevelNum].GetComponent<Button>().enabled = true;
                    break;
                case 3:
                    tempSprite = m_SpriteTwo;
                    m_Image[mLevelNum].GetComponent<Button>().enabled = true;
                    break;
                case 4:
                    tempSprite = m_SpriteThree;
                    m_Image[mLevelNum].GetComponent<Button>().enabled = true;
                    break;
            }
            m_Image[mLevelNum].sprite = tempSprite;
        }
    }

    public void ShowCollidingEffect()
    {
        Vector3 tempPos;
        // A level number of 0 is treated here as challenge mode, so the burst appears on the
        // challenge button; otherwise it appears on the previous level's button.
        if (mLevelNum == 0)
        {
            tempPos = m_ChallengeImage[mChallengeNum / 10].transform.position;
        }
        else
        {
            tempPos = m_Image[mLevelNum - 1].transform.position;
        }

        // The pool may return null, in which case no burst is shown, but the sound object is still
        // switched on.
        effect = GameMgr.Inst.ObjectPool.GetNewGetCoinEffect();
        if (effect != null)
        {
            effect.gameObject.SetActive(true);
            effect.ShowCollidingEffect(tempPos);
        }

        //音效tiaoCoin
        TiaoCoin = AudioMgr.Inst.m_TiaoCoin;
        if (TiaoCoin != null)
        {
            TiaoCoin.gameObject.SetActive(true);
        }
    }

    public void HideCollidingEffect()
    {
        // Each null check covers the case where ShowCollidingEffect never ran or the pool gave no
        // effect.
        if (effect != null)
        {
            effect.gameObject.SetActive(false);
        }
        if (TiaoCoin != null)
        {
            TiaoCoin.gameObject.SetActive(false);
        }
    }
}
