/*
 * Routes game analytics to the GameAnalytics SDK through one lazily created instance reached via
 * Inst. Design events get hierarchical names built by joining parts with a colon, such as
 * ButtonClicked:UI_Home_Start, and level progress is sent as Start, Complete or Fail progression
 * events keyed by a level string. A charge request stores a pending item ID and an order ID, and
 * the later success call compares against that item ID and then clears both fields. Most methods
 * wrap their SDK calls in try/catch and log failures with Debug.Log instead of throwing.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

using TallaFen.Tools;
using TallaFen.Tools.Shop;

public class AnalysisMgr
{
	
	public const string SEPERATOR_TEST_FUNCTION_PARAMS = "|";

	public const string FUNCTION_NAME_FLURRY = "FLURRY";

	public const string EVENT_UI_HOME_NOADS = "UI_Home_NoAds";
	public const string EVENT_UI_HOME_SETTINGS = "UI_Home_Settings";
	public const string EVENT_UI_HOME_RANK = "UI_Home_Rank";
	public const string EVENT_UI_HOME_RATE = "UI_Home_Rate";
	public const string EVENT_UI_HOME_SHOP = "UI_Home_Shop";
	public const string EVENT_UI_HOME_LIKE = "UI_Home_Like";
	public const string EVENT_UI_HOME_HELP = "UI_Home_Help";
	public const string EVENT_UI_HOME_START = "UI_Home_Start";
	public const string EVENT_UI_HOME_PANEL = "UI_Home_Panel";
	
	public const string EVENT_UI_END_SHARE = "UI_End_Share";
	public const string EVENT_UI_END_RATE = "UI_End_Rate";
	public const string EVENT_UI_END_START = "UI_End_Start";
	public const string EVENT_UI_END_GIFT_FIRST = "UI_End_Gift_First";
	public const string EVENT_UI_END_LOTTERY_FIRST = "UI_End_Lottery_First";
	public const string EVENT_UI_END_GIFT = "UI_End_Gift";
	public const string EVENT_UI_END_LOTTERY = "UI_End_Lottery";
	public const string EVENT_UI_END_ADS = "UI_End_Ads";
	public const string EVENT_UI_END_TRIAL = "UI_End_Trial";
	
	public const string EVENT_UI_SETTINGS_EMAIL = "UI_Settings_Email";
	public const string EVENT_UI_SETTINGS_FACEBOOK = "UI_Settings_Facebook";
	public const string EVENT_UI_SETTINGS_TWITTER = "UI_Settings_Twitter";
	public const string EVENT_UI_SETTINGS_RESTORE = "UI_Settings_Restore";
	public const string EVENT_UI_SETTINGS_SOUND = "UI_Settings_Sound";

	public const string EVENT_UI_PURCHASE_CANCEL = "UI_Purchase_Cancel";
	public const string EVENT_UI_PURCHASE_SELECT = "UI_Purchase_SELECT";
	public const string EVENT_UI_PURCHASE_FACEBOOK = "UI_Purchase_Facebook";
	public const string EVENT_UI_PURCHASE_TWITTER = "UI_Purchase_Twitter";
	public const string EVENT_UI_PURCHASE_BUY = "UI_Purchase_Buy";

	public const string EVENT_UI_LOTTERY_CONFIRM = "UI_Lottery_Confirm";
	public const string EVENT_UI_LOTTERY_CANCEL = "UI_Lottery_Cancel";
	public const string EVENT_UI_LOTTERY_SHARE = "UI_Lottery_Share";
	
	/// <summary>
	/// Prefix for button-click design events; OnUIEvent appends the button name after the colon
	/// separator.
	/// </summary>
	private const string EVENT_ID_UI = "ButtonClicked";
	
	
	private const string EVENT_ID_UNLOCK_ITEM = "UnlockItem";
	private const string EVENT_KEY_BUTTON = "Name";
	private const string EVENT_KEY_ITEM_NAME = "ItemName";
	private const string EVENT_KEY_ITEM_TYPE = "UnlockType";

	public const string EVENT_ID_CHARGE_ADS = "Charge_NoAds";
	public const string EVENT_ID_CHARGE_ITEM_FIREBALL = "Charge_FireBall";
	
	public const string EVENT_ID_ROUND = "Round";
	public const string EVENT_KEY_ROUND_DURATION = "Round_Duration";
	public const string EVENT_KEY_ROUND_SCORE = "Round_Score";
	public const string EVENT_KEY_ROUND_ITEM = "Round_Item";

	public const string EVENT_ID_ROUND_SCORE_REGION = "RoundScoreByID";

	public const string EVENT_KEY_ITEM_UNLOCK_NAME = "UnlockItem_Name";
	public const string EVENT_KEY_ITEM_UNLOCK_TYPE = "UnlockItem_Type";

	public const string PURCHASE_TYPE_ADS = "NoAds";
	public const string PURCHASE_TYPE_ITEM = "Item";
	
	private const string MISSION_ID = "CloudBallRound";
	
	/// <summary>
	/// Joins the parts of every design event name built here; GameAnalytics reads colon-separated
	/// parts as levels of an event hierarchy.
	/// </summary>
	private const string SEPERATOR_ENVENT_KEYS = ":";
	
	private static AnalysisMgr _inst;
	
	private string mDeviceID;
	
	private string mChargeRequestItemID = string.Empty;
	private string mChargeRequestOrderID = string.Empty;
	
	private AnalysisMgr()
	{
	}
	
	/// <summary>
	/// Created on first access and reused afterwards; the private constructor keeps other code from
	/// making a second instance.
	/// </summary>
	public static AnalysisMgr Inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = new AnalysisMgr();
			}
			return _inst;
		}
	}

	public void Init()
	{
		try
		{
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.InitTalkingData:" + ex.Message);
		}
	}

	public void SetAccount()
	{
		try
		{
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.InitTalkingData:" + ex.Message);
		}
	}

	public void Stop()
	{
		try
		{
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.Stop:" + ex.Message);
		}
	}

	public void OnAnalysisSDKChargeRequest(string pItemID, double pPrice, string pPriceUnit, double pVirtualMoney = 0, string pPaymentType = "none")
	{
		// Remembered so the matching success call can tell whether it belongs to this request; a
		// second request before success overwrites it.
		mChargeRequestItemID = pItemID;
		// The order ID is DeviceID with the current timestamp from Utility appended, and it is
		// held until OnAnalysisSDKChargeSucess clears it.
		mChargeRequestOrderID = this.DeviceID + Utility<object>.TimeStamp_Now();
		try
		{
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnChargeRequest:" + ex.Message);
		}
	}

	public void OnAnalysisSDKCharge(string pPriceUnit, int pCentAmount, string pItemID, string pItemType, string pRecipt, string pSignature, string pCartType = "cart")
	{
		// Arguments are reordered for the SDK, which takes item type before item ID. There is no
		// try/catch here, so an SDK exception reaches the caller.
		GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(pPriceUnit,pCentAmount,pItemType,pItemID,pCartType,pRecipt,pSignature);
	}
	public void OnAnalysisSDKChargeSucess(string pItemID)
	{
		// Only a success for the item last requested goes into the guarded block; any other item
		// ID goes straight to clearing.
		if (pItemID == mChargeRequestItemID)
		{
			try
			{
			}
			catch (Exception ex)
			{
				Debug.Log("Error when calling AnalysisMgr.OnChargeSucess:" + ex.Message);
			}
		}
		// Both fields are cleared whether or not the ID matched, so one request pairs with at most
		// one success call and a stale request can't match a later one.
		mChargeRequestItemID = string.Empty;
		mChargeRequestOrderID = string.Empty;
	}
	
	/// <summary>
	/// levelNum is passed as the progression name; the Complete and Failed methods below send the
	/// same name with their own status, so the three calls need matching strings to line up.
	/// </summary>
	public void OnAnalysisSDKLevelStart(string levelNum){
		
		try{
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start,levelNum);
		}
		catch (Exception ex){
			Debug.Log ("Error when calling AnalysisMgr.OnAnalysisSDKLevelStart:"+ex.Message);
		}
	}
	public void OnAnalysisSDKLevelComplete(string levelNum){
		try{
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete,levelNum);
		}
		catch (Exception ex){
			Debug.Log ("Error when calling AnalysisMgr.OnAnalysisSDKLevelComplete:"+ex.Message);
		}
		
	}
	public void OnAnalysisSDKLevelFailed(string levelNum){
		try{
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail,levelNum);
		}
		catch (Exception ex){
			Debug.Log ("Error when calling AnalysisMgr.OnAnalysisSDKLevelFailed:"+ex.Message);
		}
		
	}
	
	public void OnAnalysisSDKRoundStart()
	{
		try
		{
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnRoundStart:" + ex.Message);
		}
	}

	public void OnAnalysisSDKRoundFinished()
	{
		try
		{
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start,MISSION_ID);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnRoundFinished:" + ex.Message);
		}
	}

	/// <summary>
	/// Sends three design events per round: the raw score under a bucket of round IDs, then the
	/// scaled duration and the scaled score under the Round group.
	/// </summary>
	public void OnRoundEvent(float pRoundDuration, int pRoundScore, int pRoundID)
	{
		
		// Scaling multiplies and then casts to int, which truncates toward zero. Example: duration
		// 57.3 gives 5, score 1234 gives 123, and round ID 23 gives (int)4.6 = 4, so IDs 20 to 24
		// share bucket 4.
		int roundDuration = (int)(pRoundDuration*0.1f);
		int roundScore = (int)(pRoundScore*0.1f);
		int roundID = (int)(pRoundID*0.2f);
		try
		{
			StringBuilder sb = new StringBuilder(EVENT_ID_ROUND_SCORE_REGION);
			sb.Append(SEPERATOR_ENVENT_KEYS);
			sb.Append(roundID);
			// In the example this sends RoundScoreByID:4 carrying the unscaled score 1234, not
			// roundScore.
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(sb.ToString(),pRoundScore);
			
			sb = new StringBuilder(EVENT_ID_ROUND);
			sb.Append(SEPERATOR_ENVENT_KEYS);
			sb.Append(EVENT_KEY_ROUND_DURATION);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(sb.ToString(),roundDuration);
			
			sb = new StringBuilder(EVENT_ID_ROUND);
			sb.Append(SEPERATOR_ENVENT_KEYS);
			sb.Append(EVENT_KEY_ROUND_SCORE);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(sb.ToString(),roundScore);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnRoundEvent:" + ex.Message);
		}
	}

	public void OnUIEvent(string pButtonName)
	{
		try
		{
			StringBuilder sb = new StringBuilder(EVENT_ID_UI);
			sb.Append(SEPERATOR_ENVENT_KEYS);
			sb.Append(pButtonName);
			// Every click is sent with value 1 under ButtonClicked:<name>.
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(sb.ToString(),1.0f);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnUIEvent:" + ex.Message);
		}
	}

	public void OnItemUnlockEvent(IShopItem pItem)
	{
		// pItem is read here, outside the try, so a null item throws NullReferenceException to the
		// caller instead of being logged.
		Dictionary<string, object> itemParams = new Dictionary<string, object>();
		itemParams.Add(EVENT_KEY_ITEM_NAME, pItem.Name);
		itemParams.Add(EVENT_KEY_ITEM_TYPE, pItem.UnlockType.ToString());
		
		try
		{
			// The event name is UnlockItem:<UnlockType>:<Name>, using the ToString text of
			// UnlockType.
			StringBuilder sb = new StringBuilder(EVENT_ID_UNLOCK_ITEM);
			sb.Append(SEPERATOR_ENVENT_KEYS);
			sb.Append(pItem.UnlockType.ToString());
			sb.Append(SEPERATOR_ENVENT_KEYS);
			sb.Append(pItem.Name);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent(sb.ToString(),1.0f);
		}
		catch (Exception ex)
		{
			Debug.Log("Error when calling AnalysisMgr.OnItemUnlockEvent:" + ex.Message);
		}
	}

	/// <summary>
	/// Joins the strings with the | separator and no trailing separator: ("a", "b", "c") gives
	/// a|b|c, and a single string comes back unchanged.
	/// </summary>
	private static string BuildTestFunctionParams(params string[] pContents)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < pContents.Length - 1; i++)
		{
			sb.Append(pContents[i]);
			sb.Append(SEPERATOR_TEST_FUNCTION_PARAMS);
		}
		// The last element is appended outside the loop to avoid a trailing separator; an empty
		// array makes this index -1 and throws IndexOutOfRangeException.
		sb.Append(pContents[pContents.Length - 1]);
		return sb.ToString();
	}

	private string DeviceID
	{
		get
		{
			return string.Empty;
		}
	}
}
