/*
 * Decides what happens after each round (gift coins, lottery, hero trial, video ads or image ads)
 * from the install round count, a repeating round number, the coin balance and two Time.time
 * timers. OnRoundEnding sends analytics, submits the best score, then picks an operation through
 * GetOperation and stores it in mCurOperationType. OnRoundEnded later acts on that stored value,
 * so OnRoundEnding must run first. The gift and video timers start in Awake and restart when a
 * gift is granted or a video is chosen. Trial items are the shop's medal items in reversed order,
 * and the selected one is tracked by an index into a cached array.
 */
using UnityEngine;
using TallaFen.Tools.Shop;
using TallaFen.Tools.IAP;
using System;
using System.Collections.Generic;


public class RoundMgr : MonoBehaviour 
{
    /// <summary>
    /// Round numbers above 4 are folded back into the 1..4 cycle that picks the switch case in
    /// GetOperation.
    /// </summary>
    public const int ROUND_LOOP=4;
    public const int ROUND_FIRST_GIFT = 2;
    public const int ROUND_FIRST_LOTTERY = 3;
    public const int ROUND_GIFT_COUNTDOWN =2;
    public const int ROUND_TRIAL = 3;
    public const int ROUND_LOTTERY = 4;

    private const string LEADER_BOARD_ID = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// Set in Awake, so Inst is null until this component has woken.
    /// </summary>
    private static RoundMgr _inst;
    

	private RoundEndOperationType mCurOperationType = RoundEndOperationType.None;
	/// <summary>
	/// Index into mTrialItems; -1 means no trial item is selected.
	/// </summary>
	private int mTrialItemIndex = -1;


    /// <summary>
    /// Time.time of the last gift grant; a gift becomes available again 300 seconds later.
    /// </summary>
    private float mLastGiftTime;
    /// <summary>
    /// Time.time when a video ad was last chosen; at least 60 seconds must pass before another.
    /// </summary>
    private float mVideoTime;

    private IShopItem[] mTrialItems;
    private IShopItem mPreTrialItem;

    public static RoundMgr Inst
    {
        get
        {
            return _inst;
        }
    }

	/// <summary>
	/// Each read queries the shop again, reverses the result and refreshes the mTrialItems cache,
	/// so the index and the TrialItem getter use the same order; a null result leaves the old cache
	/// in place.
	/// </summary>
	private IShopItem[] TrialItems
	{
		get
		{
			IShopItem[] items = Shop.Inst.GetItem(ItemUnlockType.Medal, false);
			if(items == null)
				return null;

			List<IShopItem> itemList = new List<IShopItem>(items);
			itemList.Reverse();
            mTrialItems = itemList.ToArray();
			return mTrialItems;
		}
	}


	internal IShopItem TrialItem
	{
		get 
		{
			// Reads only the cache, so it returns null until TrialItems has been read at least
			// once.
			if(mTrialItems == null)
				return null;

			if(mTrialItemIndex < 0 || mTrialItemIndex >= mTrialItems.Length)
				return null;

			return mTrialItems[mTrialItemIndex];
		}
		set  
		{
            // With no shop items or a null value, the selection is cleared to -1.
            IShopItem[] items = TrialItems;
            if (items == null || value == null)
            {
                mTrialItemIndex = -1;
                return;
            }
			// The loop has no break, so the last item with a matching Name wins; if no name
			// matches, mTrialItemIndex keeps its previous value.
			for(int i = 0;i < items.Length;i ++)
			{
				IShopItem item = items[i];
				
				if(item.Name == value.Name)
					mTrialItemIndex = i;
			}
		}
	}

	private void Awake()
	{
		_inst = this;
        mLastGiftTime = Time.time;
        mVideoTime = Time.time;
	}


    public RoundEndOperationType GetOperation()
	{
		return GetOperation(GameData.Inst);
	}

	/// <summary>
	/// Checks run in a fixed order: first-install rules, then the video timer, then the repeating
	/// round number. This is not a pure query, because choosing video resets mVideoTime.
	/// RoundCountSinceInstalled comes from pGameData, but coins and RoundCount come from
	/// GameData.Inst.
	/// </summary>
	public RoundEndOperationType GetOperation(GameData pGameData)
	{
		GameData data = pGameData;
		if(data.RoundCountSinceInstalled == ROUND_FIRST_GIFT)
			return RoundEndOperationType.FirstGiftCoin;
        // The lottery always needs at least 500 coins.
        if (data.RoundCountSinceInstalled == ROUND_FIRST_LOTTERY && GameData.Inst.Coins >= 500)
			return RoundEndOperationType.Lottery;

        int round = GameData.Inst.RoundCount;
        if (round > ROUND_LOOP)
        {
            // For example, round 5 gives 5 % 4 + 1 = 2, round 7 gives 4 and round 8 gives 1;
            // rounds 1 to 4 are used as they are.
            round = round % ROUND_LOOP + 1;
        }
		// The video check comes before the round-based choice and restarts its own timer as soon
		// as a video is chosen.
		if(UpdateVedioTime())
        {
            mVideoTime = Time.time;
            return RoundEndOperationType.ShowVideoAds;
        }
		switch (round) 
		{
		    case ROUND_TRIAL:
			    // A trial is offered only when the shop returns medal items; otherwise the lottery
			    // is offered if there are enough coins.
			    IShopItem[] items = Shop.Inst.GetItem(ItemUnlockType.Medal,false);
			    if(items != null)
				    return RoundEndOperationType.HeroTrial;
			    else if(GameData.Inst.Coins >= 500)
				    return RoundEndOperationType.Lottery;
			    else
				    return RoundEndOperationType.None;
                
		    case ROUND_FIRST_GIFT:
				// A gift is given once 300 seconds have passed since the last one; before that,
				// the countdown is shown.
				return UpdateGiftTime() ? RoundEndOperationType.GiftCoin : RoundEndOperationType.ShowGiftCountdown;

		    case ROUND_LOTTERY:
                // Image ads are shown unless the no-ads purchase is active.
                if(!Shop.Inst.IsNoAds)
			        return RoundEndOperationType.ShowImageAds;
                else if (GameData.Inst.Coins >= 500)
                    return RoundEndOperationType.Lottery;
                else
                    return RoundEndOperationType.None;
            default:
                if (GameData.Inst.Coins >= 500)
                    return RoundEndOperationType.Lottery;
                else
                    return RoundEndOperationType.None;
        }
	}


    /// <summary>
    /// Image ads are shown right away here; every other operation is only stored and handled in
    /// OnRoundEnded.
    /// </summary>
    public void OnRoundEnding()
    {
        AnalysisMgr.Inst.OnAnalysisSDKRoundFinished();

        AnalysisMgr.Inst.OnRoundEvent(RoundData.Inst.Duration, RoundData.Inst.Score, GameData.Inst.RoundCountSinceInstalled);
        IxlatorIAPSDK.submitScoreToCatagory(GameData.Inst.BestScore, LEADER_BOARD_ID);
        RoundEndOperationType op = GetOperation();
        mCurOperationType = op;
        if (op == RoundEndOperationType.ShowImageAds)
        {
            ShowImageAds();
        }
        else if (IxlatorIAPSDK.isSucFetchAppWall() && op != RoundEndOperationType.ShowGiftCountdown && op == RoundEndOperationType.None)
        {
        }
    }
    public void OnRoundEnded()
    {
        // The gift cases reset the operation to None, so a repeated call cannot award coins twice;
        // Lottery, HeroTrial and video leave the stored value unchanged.
        switch (mCurOperationType)
        {
            case RoundEndOperationType.FirstGiftCoin:
                GameMgr.Inst.AddCoin(500);
                AnalysisMgr.Inst.OnUIEvent("UI_End_Gift_First");
                mCurOperationType = RoundEndOperationType.None;
                break;

            case RoundEndOperationType.GiftCoin:
                GameMgr.Inst.AddCoin(10);
                AnalysisMgr.Inst.OnUIEvent("UI_End_Gift");
                // Restarts the 300-second gift timer that GiftLoopTime counts down.
                mLastGiftTime = Time.time;
                mCurOperationType = RoundEndOperationType.None;
                break;

            case RoundEndOperationType.Lottery:
                GameMgr.Inst.ShowLottery();
                if (GameData.Inst.RoundCountSinceInstalled == RoundMgr.ROUND_FIRST_LOTTERY)
                {
                    AnalysisMgr.Inst.OnUIEvent("UI_End_Lottery_First");
                }
                else
                {
                    AnalysisMgr.Inst.OnUIEvent("UI_End_Lottery");
                }
                break;

            case RoundEndOperationType.HeroTrial:
                // Assigning through the TrialItem setter updates mTrialItemIndex before the shop
                // opens, and the config is then saved.
                GameMgr.Inst.ShowShop(this.TrialItem = GetTrialItem());
                AnalysisMgr.Inst.OnUIEvent("UI_End_Trial");
                ConfigHelper.SaveConfig();
                break;
            case RoundEndOperationType.ShowVideoAds:
                ShowVideoAds();
                AnalysisMgr.Inst.OnUIEvent("UI_End_Ads");
                break;
            case RoundEndOperationType.ShowGiftCountdown:
                if (mCurOperationType == RoundEndOperationType.GiftCoin)
                {
                    GameMgr.Inst.AddCoin(10);
                }
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Seconds left until the next gift, and negative once it is due; for example, 120 seconds
	/// after a gift it returns 180.
	/// </summary>
	public float GiftLoopTime
    {
        get
        {
            return 300 - (Time.time - mLastGiftTime); 
        }
    }

	public RoundEndOperationType OperationType
	{
		get{return mCurOperationType;}
		set{mCurOperationType = value;}
	}
    private bool UpdateGiftTime()
    {
        bool isGiveGift = false;
        float curTime = Time.time;
        float diff = curTime - mLastGiftTime;
        // 5*60 is the same 300 seconds used by GiftLoopTime.
        if (diff >= 5*60)
        {
            isGiveGift = true;
        }
        return isGiveGift;

    }
    private bool UpdateVedioTime()
    {
        bool isShow = false;
        float curTime = Time.time;
        float diff = curTime - mVideoTime;
        if (diff >= 60)
        {
            isShow = true;
        }
        return isShow;
    }

    private void ShowVideoAds()
    {
        try
        {
            // If a video is ready, it is shown and the next one is requested; otherwise a fetch is
            // only started. Exceptions are logged, not rethrown.
            if (IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
            {
                IxlatorIAPSDK.showIncentivizedVideo();
                IxlatorIAPSDK.fetchIncentivizedVideo();
            }
            else 
            {
                IxlatorIAPSDK.fetchIncentivizedVideo();
            }
        }
        catch(Exception e)
        {
            Debug.LogError("fetch video failed:"+e.Message);
        }
          
    }
    private void ShowImageAds()
    {
        try
        {
            // Same pattern for the big ad: show it, then request another, and log failures.
            IxlatorIAPSDK.showBigAd();
            IxlatorIAPSDK.addBigAd();
        }
        catch(Exception e)
        {
            Debug.LogError("fetch video failed:"+e.Message);
        }
    }
    private IShopItem GetTrialItem()
    {
        // TrialItem is read before TrialItems refreshes the cache, so it reflects the earlier
        // cached array.
        IShopItem trailItem = TrialItem;
        IShopItem[] items = TrialItems;
        if (items == null)
            return null;

        if (items.Length == 0)
            return null;

        // With no current trial item, or one already activated, -1 is passed instead of
        // mTrialItemIndex.
        if (trailItem == null || trailItem.IsActivated)
            return Utility<IShopItem>.GetNextItem(items, -1);

        return Utility<IShopItem>.GetNextItem(items, mTrialItemIndex);
    }
}
