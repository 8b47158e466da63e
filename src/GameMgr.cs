/// <summary>
/// Runs the game session as a scene-wide singleton. Awake saves the camera pose, and Start sets up
/// the shop and runs the DoInit coroutine. DoInit fades the loading image while it wires the SDK
/// and hero callbacks, picks a skin and builds the first spawner objects. There are two kinds of
/// round: endless rounds, tracked by mStarted, and level or challenge rounds, tracked by
/// mLevelStarted. The hero_* handlers turn hero events into score, percent, path spawning and round
/// endings. End coroutines stop the hero, write stats to GameData and show the end UI, and Reset or
/// LevelReset restores the camera and spawner before the next round.
/// </summary>
public class GameMgr : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Seconds UpdateGameData waits, through Invoke, before SaveScore writes the config, so the
	/// write happens after the end-of-round work.
	/// </summary>
	private const float SAVE_DELAY = 1f;

	/// <summary>
	/// Seconds between ShowPushAd retries while the SDK reports that no push ad has been fetched.
	/// </summary>
	private const float FETCH_TIME = 2f;

	/// <summary>
	/// Start objects that Reset and LevelReset request in one call; DoInit builds the same count
	/// one at a time with a frame wait between them.
	/// </summary>
	private const int START_PATH_COUNT = 3;

	[UnityEngine.HideInInspector]
	public int m_LevelNum;

	[UnityEngine.HideInInspector]
	public int m_ChallengeNum;

	[UnityEngine.HideInInspector]
	public int m_LevelPlayerNum;

	[UnityEngine.HideInInspector]
	public int m_JingDu;

	/// <summary>
	/// Stars picked up in the current level round. hero_starCollided increments it, StartLevelRound
	/// and EndLevelRound zero it, and Award pays 10 coins for each.
	/// </summary>
	private int m_RoundStarCount;

	/// <summary>
	/// Level path length that hero_translated uses to turn distance into a percentage; the last 20
	/// units are left out of the denominator.
	/// </summary>
	[UnityEngine.HideInInspector]
	public float m_PathLenth;

	[UnityEngine.HideInInspector]
	public bool ChallengeStart;

	/// <summary>
	/// Indexed by a star's m_StarNum. LevelReset allocates four slots, and on a win only indexes 1
	/// to 3 are copied into the saved stars, where index 0 marks the level as won.
	/// </summary>
	private bool[] mStarsCollected;

	[UnityEngine.HideInInspector]
	public bool LevelStart;

	public System.DateTime timeNow;

	public System.DateTime timeLast;

	public BallHero m_Hero;

	public EdgeSpawner m_Spawner;

	public BallController m_HeroController;

	public UnityStandardAssets.Cameras.FreeLookCam m_CameraController;

	public UnityEngine.Transform m_ObjectFollowCamera;

	public UnityEngine.Sprite m_LevelEndSprite;

	public UnityEngine.Sprite m_LevelWinSprite;

	public UnityEngine.GameObject m_Hint;

	public UnityEngine.GameObject m_HintImage;

	public UnityEngine.GameObject m_FireworkBlue;

	public UnityEngine.GameObject m_Write;

	public UnityEngine.GameObject m_Coin;

	public UnityEngine.GameObject m_AppWallButton;

	public UnityEngine.GameObject m_AppWallButtonTwo;

	public RoundUI m_RoundUI;

	public EndUI m_GameOverUI;

	public LevelEndUI m_LevelGameOverUI;

	public CheckpointUI m_CheckpointUI;

	public ButtonUI m_ButtonUI;

	public StartUI m_HomeUI;

	public UnityEngine.Canvas m_UICanvas;

	public UnityEngine.TextMesh m_CaptureScore;

	public UnityEngine.Font m_ShopFontCN;

	public UnityEngine.UI.Text[] m_ShopTexts;

	public UnityEngine.UI.Image m_LoadingImage;

	/// <summary>
	/// hero_ballTurning plays the turning sound only while this is 0 or 1.
	/// </summary>
	[UnityEngine.HideInInspector]
	public int m_StateStatus;

	private static GameMgr _inst;

	private TallaFen.Tools.Shop.IShopItem mCurrentShopItem;

	private TallaFen.Tools.Shop.IShopItem mItemPlaying;

	private bool mFetchFailed = true;

	private bool mStarted;

	private bool mLevelStarted;

	private bool mSDKInited;

	private bool mAdsInited;

	private bool mApplicationPaused;

	/// <summary>
	/// Camera pose captured in Awake. Reset and LevelReset restore it, together with the follow
	/// object's rotation, which undoes any tilt left by UpdateCam.
	/// </summary>
	private UnityEngine.Vector3 mCameraStartPos;

	private UnityEngine.Vector3 mCamStartRotation;

	private UnityEngine.Vector3 mFollowStartRotation;

	/// <summary>
	/// Last path the hero touched, set by hero_pathCollided and cleared at every round end.
	/// </summary>
	private IPath mPrePath;

	private TutorialController mTutorialCtrler;

	private bool mShopOpened;

	private bool mInited;

	/// <summary>
	/// Distance travelled since the last spawn; hero_translated adds to it and subtracts
	/// INTERVAL_NEW_PATH for each spawn.
	/// </summary>
	private float mBallDistanceMoved;

	/// <summary>
	/// The pDistance seen on the previous hero_translated call, used to compute the per-call
	/// movement.
	/// </summary>
	private float mLastDistance;

	/// <summary>
	/// Distance between spawns. StartRound sets 200, and StartLevelRound sets 16000 divided by the
	/// hero speed, so a speed of 80 also gives 200.
	/// </summary>
	private float INTERVAL_NEW_PATH = 100;

	/// <summary>
	/// Whether the level or challenge had already been won before the latest win; Award grants the
	/// 20-coin first-win bonus only when this is false.
	/// </summary>
	private bool mWonBefore;

	/// <summary>
	/// Handle to the running UpdateCam coroutine, kept so a new bonus ramp or a reset can stop it.
	/// </summary>
	private System.Collections.IEnumerator mUpdateCamCoroutine;

	/// <summary>
	/// Set in Awake, so it is null before any GameMgr wakes, and a later-woken instance replaces
	/// it.
	/// </summary>
	public static GameMgr Inst {
		get {
			return GameMgr._inst;
		}
	}

	public bool GameStarted {
		get {
			return this.mStarted;
		}
	}

	public BallHero Hero {
		get {
			return this.m_Hero;
		}
		set {
			this.m_Hero = value;
		}
	}

	public string SelectedSkinName {
		get;
		set;
	}

	public bool Win = false;

	public ModulePool ObjectPool {
		get {
			return this.m_Spawner.m_Pool;
		}
	}

	/// <summary>
	/// The setter also copies the item into mItemPlaying. ReloadHero may then replace mItemPlaying
	/// with a random item, so the selected and playing items can differ.
	/// </summary>
	public TallaFen.Tools.Shop.IShopItem CurrentShopItem {
		get {
			return this.mCurrentShopItem;
		}
		private set {
			this.mCurrentShopItem = value;
			this.mItemPlaying = this.mCurrentShopItem;
		}
	}

	public TallaFen.Tools.Shop.IShopItem CurrentPlayingShopItem {
		get {
			return this.mItemPlaying;
		}
	}

	/// <summary>
	/// Uses the same 500-coin threshold that ShowLottery charges.
	/// </summary>
	internal bool IsLotteryEnabled {
		get {
			return GameData.Inst.Coins >= 500;
		}
	}

	internal TutorialController TutorialController {
		get {
			return this.mTutorialCtrler;
		}
	}

	/// <summary>
	/// The setter writes through only on a change. The label is updated only outside level rounds,
	/// which show Percent instead, and it uses the cached string when the score is within that
	/// table. IsNewRecord is raised the first time in a round that the score passes the stored
	/// best, and the sound is skipped while the best is still 0.
	/// </summary>
	private int Score {
		get {
			return RoundData.Inst.Score;
		}
		set {
			if (RoundData.Inst.Score != value) {
				RoundData.Inst.Score = value;
				if (!GameMgr.Inst.LevelStart)
					this.m_RoundUI.SetScore(RoundData.Inst.Score < Utility<int>.CatchedStrings.Length ? Utility<int>.CatchedStrings[RoundData.Inst.Score] : RoundData.Inst.Score.ToString());
				int bestScore = GameData.Inst.BestScore;
				if (value > bestScore && !RoundData.Inst.IsNewRecord) {
					if (bestScore != 0) {
						AudioMgr.Inst.PlayNewRecordAudio();
					}
					RoundData.Inst.IsNewRecord = true;
				}
			}
		}
	}

	/// <summary>
	/// Written only while LevelStart is set and the value changes. The label then shows the value
	/// with a percent sign, for example "42%".
	/// </summary>
	private int Percent {
		get {
			return RoundData.Inst.Percent;
		}
		set {
			if (GameMgr.Inst.LevelStart && RoundData.Inst.Percent != value) {
				RoundData.Inst.Percent = value;
				this.m_RoundUI.SetScore(RoundData.Inst.Percent + "%");
			}
		}
	}

	/// <summary>
	/// Caches the singleton and the starting camera pose before any Start runs, and caps the frame
	/// rate at 60.
	/// </summary>
	private void Awake()
	{
		GameMgr._inst = this;
		this.mCameraStartPos = this.m_CameraController.transform.position;
		this.mCamStartRotation = this.m_CameraController.transform.localEulerAngles;
		this.mFollowStartRotation = this.m_ObjectFollowCamera.localEulerAngles;
		this.mTutorialCtrler = base.GetComponent<TutorialController>();
		UnityEngine.Application.targetFrameRate = 60;
	}

	/// <summary>
	/// InitShop runs before Init because DoInit reads Shop.Inst.SelectedItem and IsNoAds. Banners
	/// are scheduled 10 seconds later, and only when no-ads has not been bought.
	/// </summary>
	private void Start()
	{
		UnityEngine.Debug.Log(ShopScreenShotUtil.GetPicturePath());
		
		this.InitShop();
		this.Init();
		UnityEngine.Input.multiTouchEnabled = false;
		if (this.m_HomeUI != null) {
			this.m_HomeUI.Show();
		}
		if (!TallaFen.Tools.Shop.Shop.Inst.IsNoAds) {
			base.Invoke("InitBanners", 10f);
		}
	}

	/// <summary>
	/// Unpauses audio that startAudioCallBack paused, but only during an endless round and only on
	/// regaining focus.
	/// </summary>
	private void OnApplicationFocus(bool pFocused)
	{
		if (this.mStarted && pFocused && UnityEngine.AudioListener.pause) {
			UnityEngine.AudioListener.pause = false;
		}
	}

	/// <summary>
	/// Ignored outside rounds and during the tutorial. When the app is backgrounded, this shows the
	/// round pause and stops analytics. On return after a recorded pause, it freezes the game
	/// through Pause and restarts analytics, so the player comes back paused. Because
	/// mApplicationPaused holds the previous state, a resume event with no preceding pause does
	/// nothing.
	/// </summary>
	private void OnApplicationPause(bool pPaused)
	{
		if (!this.mStarted && !this.mLevelStarted) {
			return;
		}
		if (this.mTutorialCtrler.Started) {
			return;
		}
		if (pPaused) {
			this.m_RoundUI.Pause();
			AnalysisMgr.Inst.Stop();
		}
		else if (!pPaused && this.mApplicationPaused) {
			this.Pause();
			AnalysisMgr.Inst.Init();
		}
		this.mApplicationPaused = pPaused;
	}

	private void OnDestroy()
	{
		AnalysisMgr.Inst.Stop();
	}

	public void InitLevel()
	{
		this.m_Spawner.InitLevel();
	}
	public void Init()
	{
		base.StartCoroutine(this.DoInit());
	}

	/// <summary>
	/// Each step is followed by WaitForEndOfFrame, so the loading image fades in visible stages
	/// from 0.05 to 1. The skin is chosen from the shop's selected item, then SelectedSkinName,
	/// then a random item. SetCallbacks must run before any round because hero events reach the
	/// handlers only through it. mInited is set only at the end, and StartRound will not start a
	/// round until then.
	/// </summary>
	private System.Collections.IEnumerator DoInit()
	{
		this.InitSDK();
		this.SetProgress(0.05f);
		yield return new UnityEngine.WaitForEndOfFrame();

		if (TallaFen.Tools.Shop.Shop.Inst.IsNoAds) {
			TallaFen.Tools.IAP.IxlatorIAPSDK.removeBanner();
		}
		this.SetProgress(0.1f);
		yield return new UnityEngine.WaitForEndOfFrame();
		this.SetCallbacks();
		this.SetProgress(0.15f);
		yield return new UnityEngine.WaitForEndOfFrame();
		TallaFen.Tools.Shop.IShopItem item = TallaFen.Tools.Shop.Shop.Inst.SelectedItem;
		if (item == null) {
			item = TallaFen.Tools.Shop.Shop.Inst.GetItem(this.SelectedSkinName);
		}
		if (item == null) {
			item = TallaFen.Tools.Shop.Shop.Inst.GetRandomItem();
		}
		this.SetProgress(0.2f);
		yield return new UnityEngine.WaitForEndOfFrame();
		this.CurrentShopItem = item;
		this.ReloadHero();
		this.SetProgress(0.25f);
		yield return new UnityEngine.WaitForEndOfFrame();
		// Reads each text's font size before swapping in the Chinese font and writes it back
		// afterwards, keeping the original size; null entries are skipped.
		if (Localization.GetLanguage() == "CN") {
			for (int i = 0; i < this.m_ShopTexts.Length; i++) {
				UnityEngine.UI.Text textUI = this.m_ShopTexts[i];
				if (!(textUI == null)) {
					int fontSize = textUI.fontSize;
					textUI.font = this.m_ShopFontCN;
					textUI.fontSize = fontSize;
				}
			}
		}
		this.SetProgress(0.3f);
		yield return new UnityEngine.WaitForEndOfFrame();
		this.m_Spawner.Init();
		this.SetProgress(0.35f);
		yield return new UnityEngine.WaitForEndOfFrame();
		// Three start objects, one per frame, match START_PATH_COUNT.
		this.m_Spawner.CreateStartObjects(1);
		this.SetProgress(0.5f);
		yield return new UnityEngine.WaitForEndOfFrame();
		this.m_Spawner.CreateStartObjects(1);
		this.SetProgress(0.7f);
		yield return new UnityEngine.WaitForEndOfFrame();
		this.m_Spawner.CreateStartObjects(1);
		this.SetProgress(0.9f);
		yield return new UnityEngine.WaitForEndOfFrame();
		AudioMgr.Inst.PlayBackgroundAudio();
		this.mInited = true;
		this.SetProgress(1f);

		// ShowPushAd reschedules itself every FETCH_TIME until an ad is available.
		this.ShowPushAd();
	}

	/// <summary>
	/// The spawn interval is set before the guard, so it updates even when a level round is already
	/// running. The guard stops a second start. For a level never won and not in challenge mode,
	/// analytics gets a name such as "Level:1005" when levelNum is 4.
	/// </summary>
	public void StartLevelRound(int levelNum)
	{
		INTERVAL_NEW_PATH = 16000 / CSVFileHelper.m_HeroSpeed;

		if (this.mLevelStarted) {
			return;
		}
		this.mLevelStarted = true;

		m_Coin.GetComponent<UnityEngine.Animator> ().SetTrigger ("Stop");

		this.m_RoundStarCount = 0;
		AnalysisMgr.Inst.OnAnalysisSDKRoundStart();
		this.m_CameraController.enabled = true;
		this.Percent = 0;

		RoundData.Inst.Reset();
		RoundData.Inst.StartTime = UnityEngine.Time.time;
		this.m_ButtonUI.HideCollidingEffect ();
		this.m_RoundUI.Show();
		this.m_HeroController.Begin(this.mLevelStarted);
		this.m_Hero.SetForwardLeft(Utility<object>.RandomBool());
		this.m_Hero.WillSpeedUp = true;
		SceneMgr.Inst.OnRoundStart();
		if (!GameMgr.Inst.ChallengeStart && !GameData.Inst.Stars[levelNum][0]) {
			string str = "Level:10" + (levelNum + 1).ToString("00");
			AnalysisMgr.Inst.OnAnalysisSDKLevelStart(str);
		}
	}

	/// <summary>
	/// The first round after install, when RoundCountSinceInstalled is 0, goes to the tutorial
	/// instead. Otherwise a round starts only after DoInit has finished and when none is running.
	/// Score is zeroed through its setter so the label refreshes.
	/// </summary>
	public void StartRound()
	{
		INTERVAL_NEW_PATH = 200;

		if (GameData.Inst.RoundCountSinceInstalled == 0) {
			this.StartTutorialRound();
		}
		else if (this.mInited) {
			if (!this.mStarted) {
				this.mStarted = true;
				AnalysisMgr.Inst.OnAnalysisSDKRoundStart();
				this.m_CameraController.enabled = true;
				this.Score = 0;

				RoundData.Inst.Reset();
				RoundData.Inst.StartTime = UnityEngine.Time.time;
				this.m_RoundUI.Show();
				this.m_HeroController.Begin(false);
				this.m_Hero.SetForwardLeft(Utility<object>.RandomBool());
				this.m_Hero.WillSpeedUp = true;
				SceneMgr.Inst.OnRoundStart();
			}
		}
	}

	/// <summary>
	/// Clearing mLevelStarted first makes repeat calls no-ops and makes the hero_* handlers ignore
	/// later events. WinTime and EndTime get the same timestamp.
	/// </summary>
	public void WinLevelRound()
	{
		if (this.mLevelStarted) {
			this.mLevelStarted = false;
			RoundData.Inst.WinTime = UnityEngine.Time.time;
			RoundData.Inst.EndTime = UnityEngine.Time.time;
			base.StartCoroutine(this.DoLevelWinRound());
		}

	}

	public void EndLevelRound()
	{
		if (this.mLevelStarted) {
			this.mLevelStarted = false;

			// Zeroing the star count here means a failed level earns no star coins.
			this.m_RoundStarCount = 0;

			RoundData.Inst.EndTime = UnityEngine.Time.time;
			base.StartCoroutine(this.DoLevelEndRound());
		}
	}

	public void EndRound()
	{
		if (this.mStarted) {
			this.mStarted = false;

			RoundData.Inst.EndTime = UnityEngine.Time.time;
			base.StartCoroutine(this.DoEndRound());
		}
	}

	/// <summary>
	/// The score text is filled in before the shot so the capture shows the current score.
	/// </summary>
	public void TakeScreenShot()
	{
		this.m_CaptureScore.text = RoundData.Inst.Score.ToString();
		ShopScreenShotUtil.Shot();
	}

	/// <summary>
	/// mWonBefore is read before index 0 is set to true, which is how Award tells a first win from
	/// a replay. Star flags are only ever set to true, so stars from earlier attempts are kept.
	/// This coroutine does not call UpdateGameData; it decrements RoundCountSinceInstalled, and
	/// Award's UpdateGameData call increments it.
	/// </summary>
	private System.Collections.IEnumerator DoLevelWinRound()
	{
		Win = true;
		yield return new UnityEngine.WaitForEndOfFrame();

		this.m_HeroController.Stop();

		if (!ChallengeStart) {
			if (!GameData.Inst.Stars[m_LevelNum] [0]) {
				string str = "Level:10" + (m_LevelNum + 1).ToString ("00");
				AnalysisMgr.Inst.OnAnalysisSDKLevelComplete (str);
			}
			mWonBefore = GameData.Inst.Stars [m_LevelNum] [0];
			GameData.Inst.Stars [m_LevelNum] [0] = true;
			this.mPrePath = null;
			for(var i = 1;i < 4;i++)
			{
				if(mStarsCollected[i])
				GameData.Inst.Stars[m_LevelNum][i] = mStarsCollected[i];
			}
		} else {
			mWonBefore = GameData.Inst.ChallengeStars [m_ChallengeNum] [0];
			GameData.Inst.ChallengeStars [m_ChallengeNum] [0] = true;
			this.mPrePath = null;
			for(var i = 1;i < 4;i++)
			{
				if(mStarsCollected[i])
					GameData.Inst.ChallengeStars[m_ChallengeNum][i] = mStarsCollected[i];
			}
		}
		GameData.Inst.RoundCountSinceInstalled--;
		this.m_RoundUI.Hide();
		RoundMgr.Inst.OnRoundEnding();

		this.m_LevelGameOverUI.Show();
		// Turns on the first four children of the level end UI and gives child 0 the win sprite;
		// DoLevelEndRound uses the same layout with the end sprite.
		UnityEngine.GameObject UI = this.m_LevelGameOverUI.transform.GetChild (0).gameObject;
		UI.GetComponent<UnityEngine.UI.Image> ().sprite = m_LevelWinSprite;
		UI.SetActive (true);
		UnityEngine.GameObject UITwo = this.m_LevelGameOverUI.transform.GetChild (1).gameObject;
		UITwo.SetActive (true);
		UnityEngine.GameObject UIThree = this.m_LevelGameOverUI.transform.GetChild (2).gameObject;
		UIThree.SetActive (true);
		UnityEngine.GameObject UIFour = this.m_LevelGameOverUI.transform.GetChild (3).gameObject;
		UIFour.SetActive (true);

		// The firework sounds play at about 0.5, 0.7, 0.95, 1.2 and 1.45 seconds. Each plays only
		// while the firework is still active, so hiding it silences the rest.
		yield return new UnityEngine.WaitForSeconds (0.5f);
		this.m_FireworkBlue.SetActive (true);
		this.m_FireworkBlue.GetComponent<UnityEngine.ParticleSystem> ().Play ();
		if(m_FireworkBlue.activeInHierarchy)
			AudioMgr.Inst.PlayFireworkAudio();
		yield return new UnityEngine.WaitForSeconds (0.2f);
		if(m_FireworkBlue.activeInHierarchy)
			AudioMgr.Inst.PlayFireworkAudio1();
		yield return new UnityEngine.WaitForSeconds (0.25f);
		if(m_FireworkBlue.activeInHierarchy)
			AudioMgr.Inst.PlayFireworkAudio2();
		yield return new UnityEngine.WaitForSeconds (0.25f);
		if(m_FireworkBlue.activeInHierarchy)
			AudioMgr.Inst.PlayFireworkAudio3();
		yield return new UnityEngine.WaitForSeconds (0.25f);
		if(m_FireworkBlue.activeInHierarchy)
			AudioMgr.Inst.PlayFireworkAudio4();

	}

	/// <summary>
	/// Pays 20 coins for a first win plus 10 per star. For example, a first win with 3 stars gives
	/// 50, and a replay with 2 stars gives 20. The floating text appears only when coin is above
	/// zero. Challenge positions use m_ChallengeNum / 10, so challenges 0 to 9 share image 0.
	/// </summary>
	public System.Collections.IEnumerator Award()
	{
		int coin = 0;
		if (!mWonBefore) {
			GameData.Inst.Coins += 20;
			coin = 20;
		}
		GameData.Inst.Coins += 10 * this.m_RoundStarCount;
		coin += 10 * this.m_RoundStarCount;
		yield return new UnityEngine.WaitForEndOfFrame();
		this.UpdateGameData();

		yield return new UnityEngine.WaitForSeconds (0.25f);
		if (m_RoundStarCount != 0 || !mWonBefore) {
			this.m_ButtonUI.ShowCollidingEffect ();
			AudioMgr.Inst.PlayZuanShiAudio();

			UnityEngine.Vector3 pos;
			if (ChallengeStart) {
				pos = m_ButtonUI.m_ChallengeImage [m_ChallengeNum / 10].transform.position;
			} else {
				pos = m_ButtonUI.m_Image [m_LevelNum].transform.position;
			}
			this.m_Write.transform.position = pos;
			this.m_Write.GetComponentInChildren<UnityEngine.UI.Text> (true).text = "+" + coin.ToString ();
			yield return new UnityEngine.WaitForSeconds (0.25f);
			this.m_Write.gameObject.SetActive (true);
			yield return new UnityEngine.WaitForSeconds (0.25f);
			this.m_CheckpointUI.UpdateCoinText ();
			yield return new UnityEngine.WaitForSeconds (1f);
			this.m_Write.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Failure analytics fire only for a level that has never been won and not in challenge mode.
	/// UpdateGameData increments RoundCountSinceInstalled and the next line decrements it, so a
	/// failed level leaves that counter unchanged. Unlike the win path, this calls
	/// SceneMgr.OnRoundFinished before showing the end UI.
	/// </summary>
	private System.Collections.IEnumerator DoLevelEndRound()
	{
		Win = false;
		if (!GameMgr.Inst.ChallengeStart && GameData.Inst.Stars[m_LevelNum][0] == false) {
			string str = "Level:10" + (m_LevelNum + 1).ToString ("00");
			AnalysisMgr.Inst.OnAnalysisSDKLevelFailed (str);
		}

		yield return new UnityEngine.WaitForEndOfFrame();

		this.m_HeroController.Stop();
		this.mPrePath = null;

		yield return new UnityEngine.WaitForEndOfFrame();
		this.UpdateGameData();
		GameData.Inst.RoundCountSinceInstalled--;
		this.m_RoundUI.Hide();

		yield return new UnityEngine.WaitForEndOfFrame();
		SceneMgr.Inst.OnRoundFinished();

		this.m_LevelGameOverUI.Show();
		RoundMgr.Inst.OnRoundEnding();

		UnityEngine.GameObject UI = this.m_LevelGameOverUI.transform.GetChild (0).gameObject;
		UI.GetComponent<UnityEngine.UI.Image> ().sprite = m_LevelEndSprite;
		UI.SetActive (true);
		UnityEngine.GameObject UITwo = this.m_LevelGameOverUI.transform.GetChild (1).gameObject;
		UITwo.SetActive (true);
		UnityEngine.GameObject UIThree = this.m_LevelGameOverUI.transform.GetChild (2).gameObject;
		UIThree.SetActive (true);
		UnityEngine.GameObject UIFour = this.m_LevelGameOverUI.transform.GetChild (3).gameObject;
		UIFour.SetActive (true);
	}

	/// <summary>
	/// Each step waits one frame. UpdateGameData has already counted this round, so the rating
	/// prompt appears from the fifth round onward, after each round.
	/// </summary>
	private System.Collections.IEnumerator DoEndRound()
	{
		yield return new UnityEngine.WaitForEndOfFrame();

		this.m_HeroController.Stop();
		this.mPrePath = null;

		yield return new UnityEngine.WaitForEndOfFrame();
		this.UpdateGameData();
		this.m_RoundUI.Hide();

		yield return new UnityEngine.WaitForEndOfFrame();
		RoundMgr.Inst.OnRoundEnding();

		yield return new UnityEngine.WaitForEndOfFrame();
		if (GameData.Inst.RoundCount >= 5) {
			TallaFen.Tools.IAP.IxlatorIAPSDK.showIRate();
		}

		yield return new UnityEngine.WaitForEndOfFrame();
		SceneMgr.Inst.OnRoundFinished();

		yield return new UnityEngine.WaitForEndOfFrame();
		this.m_GameOverUI.Show();
	}

	/// <summary>
	/// With timeScale at 0, WaitForSeconds in running coroutines also stops advancing until Resume.
	/// </summary>
	public void Pause()
	{
		this.m_HeroController.Pause();  //The order cannot be changed!!!
		UnityEngine.Time.timeScale = 0f;
	}

	/// <summary>
	/// Uses the reverse order of Pause: time restarts first, and then the hero controller resumes.
	/// </summary>
	public void Resume()
	{
		UnityEngine.Time.timeScale = 1f;
		this.m_HeroController.Resume();
	}

	/// <summary>
	/// An item whose unlock type is RandomItem draws a new random skin on every reload, so each
	/// reset can change the ball's look.
	/// </summary>
	internal void ReloadHero()
	{
		TallaFen.Tools.Shop.IShopItem playingItem;
		if (this.mCurrentShopItem.UnlockType == TallaFen.Tools.Shop.ItemUnlockType.RandomItem) {
			playingItem = TallaFen.Tools.Shop.Shop.Inst.GetRandomItem();
		}
		else {
			playingItem = this.mCurrentShopItem;
		}
		this.mItemPlaying = playingItem;
		this.SwitchHeroSkin(this.mItemPlaying);
	}

	internal void ShowShop()
	{
		this.ShowShop(this.mCurrentShopItem);
	}

	internal void ShowShop(TallaFen.Tools.Shop.IShopItem pItem)
	{
		TallaFen.Tools.Shop.Shop.Inst.ShowPurchaseUI(pItem);
		this.mShopOpened = true;
	}

	/// <summary>
	/// Returns false without spending anything when the player has fewer than 500 coins. Otherwise
	/// AddCoin deducts and saves before the lottery UI opens, and Shop_Closed resumes the paused
	/// music.
	/// </summary>
	internal bool ShowLottery()
	{
		bool result;
		if (GameData.Inst.Coins < 500) {
			result = false;
		}
		else {
			AddCoin(-500);
			TallaFen.Tools.Shop.Shop.Inst.ShowLotteryUI();
			if (AudioMgr.Inst.IsAudioOn) {
				AudioMgr.Inst.PauseBackgroundAudio();
			}
			this.mShopOpened = true;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Allocates a fresh star array for each level attempt. Otherwise it matches Reset, except that
	/// it calls the spawner's LevelReset and does not hide the colliding effect.
	/// </summary>
	internal void LevelReset()
	{
		base.StopCoroutine("OnHeroCrossBorder");
		this.m_HeroController.ResetHero();
		this.m_Spawner.LevelReset();

		mStarsCollected = new bool[4];

		if (this.mUpdateCamCoroutine != null) base.StopCoroutine(this.mUpdateCamCoroutine);
		this.m_CameraController.transform.position = this.mCameraStartPos;
		this.m_CameraController.transform.localEulerAngles = this.mCamStartRotation;
		this.m_ObjectFollowCamera.localEulerAngles = this.mFollowStartRotation;
		this.m_CameraController.enabled = true;
		this.m_Spawner.CreateStartObjects(START_PATH_COUNT);
		this.ReloadHero();
		SceneMgr.Inst.SwitchTheme();

		this.mBallDistanceMoved = 0f;
		this.mLastDistance = 0f;

		// Runs a full garbage collection and unloads unused assets after the scene objects have
		// been rebuilt.
		System.GC.Collect ();
		UnityEngine.Resources.UnloadUnusedAssets ();

	}

	/// <summary>
	/// Used between endless rounds. It rebuilds the spawner's start objects, restores the camera
	/// pose and reloads the hero skin; it does not reallocate mStarsCollected.
	/// </summary>
	internal void Reset()
	{
		this.m_ButtonUI.HideCollidingEffect ();
		base.StopCoroutine("OnHeroCrossBorder");
		this.m_HeroController.ResetHero();
		this.m_Spawner.Reset();
		if (this.mUpdateCamCoroutine != null) base.StopCoroutine(this.mUpdateCamCoroutine);
		this.m_CameraController.transform.position = this.mCameraStartPos;
		this.m_CameraController.transform.localEulerAngles = this.mCamStartRotation;
		this.m_ObjectFollowCamera.localEulerAngles = this.mFollowStartRotation;
		this.m_CameraController.enabled = true;
		this.m_Spawner.CreateStartObjects(START_PATH_COUNT);
		this.ReloadHero();
		SceneMgr.Inst.SwitchTheme();
		this.mBallDistanceMoved = 0f;
		this.mLastDistance = 0f;
		System.GC.Collect ();
		UnityEngine.Resources.UnloadUnusedAssets ();

	}

	/// <summary>
	/// A negative increment spends coins. The config is saved at once, unlike the delayed save in
	/// UpdateGameData.
	/// </summary>
	internal void AddCoin(int pIncrement)
	{
		GameData.Inst.Coins += pIncrement;
		ConfigHelper.SaveConfig();
	}

	/// <summary>
	/// The score grows as pDistance becomes more negative. At pDistance -5000, Score is 60. With
	/// m_PathLenth 520, Percent would be 5000 × 100 / 500 = 1000, which is clamped to 100. The
	/// tutorial returns early, so its travel is not scored.
	/// </summary>
	public void hero_translated(float pDistance)
	{
		if (!this.mStarted && !this.mLevelStarted) {
			return;
		}
		if (this.mTutorialCtrler.Started) {
			return;
		}
		Score = (int)(pDistance * -0.012f);
		Percent = (int)((-pDistance) * 100f / (GameMgr.Inst.m_PathLenth - 20f));
		if (Percent > 100)
			Percent = 100;
		// Movement is the previous distance minus the current one. Going from -150 to -450 adds
		// 300; with an interval of 200 that makes one spawn and leaves 100. The loop allows
		// several spawns in one call.
		this.mBallDistanceMoved += this.mLastDistance - pDistance;
		while (this.mBallDistanceMoved >= this.INTERVAL_NEW_PATH) {
			this.m_Spawner.CreateNewObjects();
			this.mBallDistanceMoved -= this.INTERVAL_NEW_PATH;
		}
		this.mLastDistance = pDistance;
	}
	public void hero_brickRoadCollided(BrickRoad pBrickRoad)
	{
		pBrickRoad.Collapse();
	}
	/// <summary>
	/// The current x angle is shifted by 360 when below 180, so 10 becomes 370, and pAngleX is
	/// compared against this shifted value. Both transforms then move 0.6 degrees every 0.02
	/// seconds until they are within 0.3 degrees of the target. Finally the camera snaps to pAngleX
	/// and the follow object snaps to its start angle plus the same total change.
	/// </summary>
	private System.Collections.IEnumerator UpdateCam(float pAngleX)
	{
		UnityEngine.Vector3 angle = this.m_CameraController.transform.localEulerAngles;
		if (angle.x < 180f) {
			angle.x += 360f;
		}
		if (angle.x != pAngleX) {
			UnityEngine.Vector3 angle_child = this.m_ObjectFollowCamera.localEulerAngles;
			var angle_child_final = angle_child;
			angle_child_final.x += pAngleX - angle.x;
			float updateStep = (pAngleX > angle.x) ? 0.6f : -0.6f;
			float step = 0.3f;
			yield return new UnityEngine.WaitForEndOfFrame();
			while (UnityEngine.Mathf.Abs(angle.x - pAngleX) > step) {
				angle.x += updateStep;
				this.m_CameraController.transform.localEulerAngles = angle;
				angle_child.x += updateStep;
				this.m_ObjectFollowCamera.localEulerAngles = angle_child;
				yield return new UnityEngine.WaitForSeconds(0.02f);
			}
			angle.x = pAngleX;
			this.m_CameraController.transform.localEulerAngles = angle;
			angle_child = angle_child_final;
			this.m_ObjectFollowCamera.localEulerAngles = angle_child;
		}
	}
	public void hero_ballTurning(BallHero pObject)
	{
		if (!this.mStarted && !this.mLevelStarted) {
			return;
		}
		if (m_StateStatus == 1 || m_StateStatus == 0)
			AudioMgr.Inst.PlayTurningAudio();
	}
	/// <summary>
	/// This has no round-state guard. m_StarNum indexes the four-slot array allocated by
	/// LevelReset, so it must be between 0 and 3.
	/// </summary>
	public void hero_starCollided(Star pObject)
	{
		int starNum = pObject.GetComponent<Star>().m_StarNum;
		this.m_RoundStarCount++;
		AudioMgr.Inst.PlayCoinAudio();
		pObject.ShowCollidingEffect();
		mStarsCollected[starNum] = true;
	}
	/// <summary>
	/// Each pickup gives 2 coins while the playing skin is named "Ball (30)" and 1 otherwise. The
	/// coins are added to both the round total and the stored total, and the label shows the stored
	/// total.
	/// </summary>
	public void hero_coinCollided(Coin pObject)
	{
		if (!this.mStarted && !this.mLevelStarted) {
			return;
		}
		AudioMgr.Inst.PlayCoinAudio();
		pObject.ShowCollidingEffect();

		int zengliang = (this.mItemPlaying.Name == "Ball (30)"?2:1); 
		RoundData.Inst.Coins += zengliang;
		GameData.Inst.Coins += zengliang;
		this.m_RoundUI.SetCoin(GameData.Inst.Coins.ToString());
	}

	public void hero_winCollied()
	{
		if (!this.mStarted && !this.mLevelStarted) {
			return;
		}
		WinLevelRound();
	}

	/// <summary>
	/// During the tutorial a hit asks the tutorial to stop instead of ending a round. Otherwise the
	/// round that is running, endless or level, ends.
	/// </summary>
	public void hero_obstacleCollied()
	{
		if (!this.mStarted && !this.mLevelStarted) {
			return;
		}
		if (this.mTutorialCtrler.Started) {
			this.mTutorialCtrler.TryStop();
		}
		else {
			AudioMgr.Inst.PlayCollideAudio();
			if (this.mStarted) {
				this.EndRound();
			}
			else if (this.mLevelStarted) {
				this.EndLevelRound();
			}
		}
	}

	/// <summary>
	/// Mirrors hero_obstacleCollied but plays the fall sound.
	/// </summary>
	public void hero_crossBorder()
	{
		if (!this.mStarted && !this.mLevelStarted) {
			return;
		}
		if (this.mTutorialCtrler.Started) {
			this.mTutorialCtrler.TryStop();
		}
		else {
			AudioMgr.Inst.PlayFallAudio();
			if (this.mStarted) {
				this.EndRound();
			}
			else if (this.mLevelStarted) {
				this.EndLevelRound();
			}
		}
	}

	public void hero_tileCollided(Tile pTile)
	{
		if (!this.mStarted && !this.mLevelStarted) {
			return;
		}
		if (this.mTutorialCtrler.Started) {
			return;
		}
		if (pTile.Bird != null) {
			pTile.Bird.PlayEscapeAnimation();
		}
	}

	public void hero_pathCollided(IPath pPath)
	{
		if (!this.mStarted && !this.mLevelStarted) {
			return;
		}
		if (this.mTutorialCtrler.Started) {
			return;
		}
		this.mPrePath = pPath;
	}
	/// <summary>
	/// Applies the ramp's bonus speed and restarts the camera tilt, stopping any running tilt so
	/// two never run together. The first ramp ever played sets a stored flag and tells the spawner
	/// to remove the ramp path.
	/// </summary>
	public void hero_bonusCollided(IRampPath pPath)
	{
		IRampPathData rampPathData = pPath.PathData as IRampPathData;
		PathSettings bonusSettings = rampPathData.BonusSettings;
		this.SetHeroVelocity(bonusSettings.m_HeroSpeed);
		if (this.mUpdateCamCoroutine != null) {
			base.StopCoroutine(this.mUpdateCamCoroutine);
		}
		base.StartCoroutine(this.mUpdateCamCoroutine = this.UpdateCam(bonusSettings.m_RoatationX));
		pPath.IsBonus = true;
		if (!GameData.Inst.IsRampPathPlayed) {
			GameData.Inst.IsRampPathPlayed = true;
			this.m_Spawner.RemoveRampPath(true);
		}
	}

	/// <summary>
	/// Ad and audio callbacks are registered only on iOS and Android. Analytics setup and the
	/// mSDKInited flag apply on every platform, so a repeat call does nothing.
	/// </summary>
	private void InitSDK()
	{
		if (!this.mSDKInited) {
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) {
				TallaFen.Tools.IAP.IxlatorIAPSDK.setAudioCallBack(base.gameObject.name, new delstartAudioCallBack(this.startAudioCallBack), new delfinishAudioCallBack(this.finishAudioCallBack));
				TallaFen.Tools.IAP.IxlatorIAPSDK.setPushADCallBack(base.gameObject.name, new delpushadcloseCallBack(this.pushadcloseCallBack), new delpushadshowCallBack(this.pushadshowCallBack));
				TallaFen.Tools.IAP.IxlatorIAPSDK.setIncentivizedVedioCallBack(base.gameObject.name, new delfinshRewardedVedioCallBack(this.finshRewardedVedioCallBack), new delnotfinshRewardedVedioCallBack(this.notfinshRewardedVedioCallBack));
				TallaFen.Tools.IAP.IxlatorIAPSDK.setAppWallCallBack(base.gameObject.name, new delAppWallClickCallBack(this.AppWallClickCallBack), new delAppWallCloseCallBack(this.AppWallCloseCallBack));
			}
			this.mSDKInited = true;
			AnalysisMgr.Inst.Init();
			AnalysisMgr.Inst.SetAccount();
		}
	}
	private void pushadcloseCallBack()
	{
	}

	/// <summary>
	/// Freezes a non-tutorial round when a push ad appears. It also calls OnApplicationPause(true)
	/// so that the later real resume takes the paused-return path.
	/// </summary>
	private void pushadshowCallBack()
	{
		if (GameMgr.Inst.mStarted || GameMgr.Inst.mLevelStarted) {
			if (!GameMgr.Inst.TutorialController.Started) {
				GameMgr.Inst.Pause ();
				GameMgr.Inst.OnApplicationPause (true);
			}
		}
	}

	/// <summary>
	/// Pauses all game audio while SDK audio plays, but only if the player has sound on.
	/// </summary>
	private void startAudioCallBack()
	{
		if (AudioMgr.Inst.IsAudioOn) {
			UnityEngine.AudioListener.pause = true;
		}
	}
	private void finishAudioCallBack()
	{
		if (AudioMgr.Inst.IsAudioOn) {
			UnityEngine.AudioListener.pause = false;
		}
	}

	/// <summary>
	/// Random.Range with equal int bounds returns that value, so the reward is 50 coins, saved at
	/// once through AddCoin.
	/// </summary>
	private void finshRewardedVedioCallBack(string videoTag)
	{
		int coins = UnityEngine.Random.Range(50, 50);
		GameMgr.Inst.AddCoin(coins);
		GameMgr.Inst.m_GameOverUI.OnVideoAdsFinished(true, coins);
	}

	private void AppWallClickCallBack(string AppWallTag)
	{
	}
	private void AppWallCloseCallBack()
	{
	}

	private void notfinshRewardedVedioCallBack(string videoTag)
	{
		GameMgr.Inst.m_GameOverUI.OnVideoAdsFinished(false, 0);
	}

	/// <summary>
	/// Reuses mStarted, so the collision handlers treat the tutorial as a running round and pass
	/// hits to the tutorial controller. The hero starts facing left, with input disabled and no
	/// speed-up, on tutorial objects rebuilt from a reset spawner.
	/// </summary>
	public void StartTutorialRound()
	{
		if (!this.mStarted) {
			this.mStarted = true;
			this.mTutorialCtrler.enabled = true;
			this.m_Spawner.Reset();
			this.m_Spawner.CreateTutorialObjects();
			this.m_CameraController.enabled = true;
			this.m_Hero.WillSpeedUp = false;
			this.m_Hero.SetForwardLeft(true);
			this.m_HeroController.SetInputEnabled(false);
			this.m_HeroController.Begin(false);
			this.mTutorialCtrler.StartTutorial();
		}
	}

	/// <summary>
	/// UpdateGameData raises RoundCountSinceInstalled from 0 to 1, so the next StartRound begins a
	/// normal round instead of the tutorial again.
	/// </summary>
	public void EndTutorialRound()
	{
		if (this.mStarted) {
			this.mStarted = false;
			this.mTutorialCtrler.enabled = false;
			this.m_CameraController.enabled = false;
			this.m_HeroController.Stop();
			this.m_HeroController.SetInputEnabled(true);
			this.m_Spawner.Stop();
			this.m_Hero.Stop();
			this.mPrePath = null;
			this.UpdateGameData();
		}
	}

	/// <summary>
	/// Shows the level hint only once per install, and only after at least one round, because the
	/// shown flag is stored in GameData.
	/// </summary>
	public void WhetherLevelRound()
	{
		if (GameData.Inst.RoundCountSinceInstalled > 0 && !GameData.Inst.LevelRoundWhether) {
			this.m_Hint.SetActive (true);
			this.m_HintImage.SetActive (true);
			GameData.Inst.LevelRoundWhether = true;
		}
	}

	public void CloseWhether()
	{
		this.m_Hint.SetActive (false);
		this.m_HintImage.SetActive (false);
	}
	public void IKnowLevel()
	{
		this.m_Hint.SetActive (false);
	}

	/// <summary>
	/// Until the SDK reports a fetched ad, this reschedules itself every FETCH_TIME. Exceptions
	/// thrown while showing the ad are caught and ignored.
	/// </summary>
	private void ShowPushAd()
	{
		if (TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchPushAd()) {
			try {
				TallaFen.Tools.IAP.IxlatorIAPSDK.showPushAd();
			}
			catch {
			}
		}
		else {
			base.Invoke("ShowPushAd", FETCH_TIME);
		}
	}

	/// <summary>
	/// Alpha is the inverse of progress: 0.25 gives an alpha of 0.75, and 1 leaves the loading
	/// image fully transparent. A missing image is skipped.
	/// </summary>
	private void SetProgress(float pProgress)
	{
		if (this.m_LoadingImage != null) {
			UnityEngine.Color color = this.m_LoadingImage.color;
			color.a = 1f - pProgress;
			this.m_LoadingImage.color = color;
		}
	}

	private void SetCallbacks()
	{
		this.m_Hero.coinCollided += new System.Action<Coin>(this.hero_coinCollided);
		this.m_Hero.brickRoadCollided += new System.Action<BrickRoad>(this.hero_brickRoadCollided);
		this.m_Hero.ballTurning += new System.Action<BallHero>(this.hero_ballTurning);
		this.m_Hero.tileCollided += new System.Action<Tile>(this.hero_tileCollided);
		this.m_Hero.bonusCollided += new System.Action<IRampPath>(this.hero_bonusCollided);
		this.m_Hero.translated += new System.Action<float>(this.hero_translated);
	}

	/// <summary>
	/// Keeps the larger of the stored and round values for both distance and score, and increments
	/// both round counters. The config write is delayed by SAVE_DELAY through SaveScore.
	/// </summary>
	private void UpdateGameData()
	{
		int score = RoundData.Inst.Score;
		GameData.Inst.BestDistance = ((GameData.Inst.BestDistance < RoundData.Inst.Distance ) ? RoundData.Inst.Distance : GameData.Inst.BestDistance);
		GameData.Inst.BestScore = ((GameData.Inst.BestScore < score) ? score : GameData.Inst.BestScore);
		GameData.Inst.RoundCount++;
		GameData.Inst.RoundCountSinceInstalled++;
		GameData.Inst.LastScore = score;
		base.Invoke("SaveScore", SAVE_DELAY);
	}

	private void SaveScore()
	{
		ConfigHelper.SaveConfig();
	}

	/// <summary>
	/// Shop.Init runs before the event subscriptions so the handlers attach to an initialised shop.
	/// </summary>
	private void InitShop()
	{
		TallaFen.Tools.Shop.Shop.Inst.Init();
		TallaFen.Tools.Shop.Shop.Inst.closed += new System.Action(this.Shop_Closed);
		TallaFen.Tools.Shop.Shop.Inst.itemSelected += new System.Action<TallaFen.Tools.Shop.IShopItem>(this.Shop_ItemSelected);
		TallaFen.Tools.Shop.Shop.Inst.purchaseReturned += new TallaFen.Tools.Shop.Shop.PuchaseDelegate(this.Shop_PurchaseReturned);
		TallaFen.Tools.Shop.Shop.Inst.buttonClicked += new System.Action<System.Collections.Generic.Dictionary<string, object>>(Shop_ButtonClicked);
		TallaFen.Tools.Shop.Shop.Inst.noAdsReturned += new System.Action<bool>(Shop_NoAdsReturned);
		TallaFen.Tools.Shop.Shop.Inst.itemActivated += new System.Action<TallaFen.Tools.Shop.IShopItem>(Shop_ItemActivated);
	}


	private void Shop_ItemActivated(TallaFen.Tools.Shop.IShopItem obj)
	{
		AnalysisMgr.Inst.OnItemUnlockEvent(obj);
	}

	/// <summary>
	/// After a successful no-ads purchase, this updates the home button and hides and removes the
	/// banner.
	/// </summary>
	private void Shop_NoAdsReturned(bool pResult)
	{
		if (pResult) {
			this.m_HomeUI.SetNoAdsButton();
			TallaFen.Tools.IAP.IxlatorIAPSDK.hideBanner();
			TallaFen.Tools.IAP.IxlatorIAPSDK.removeBanner();
		}
	}

	/// <summary>
	/// The dictionary must hold "ButtonType" as a boxed int and "Item" as an IShopItem. For a
	/// confirm on an item with another unlock type, the selection is reported only if the item is
	/// activated; otherwise the method returns with no event. Button types with no mapped name send
	/// nothing.
	/// </summary>
	private void Shop_ButtonClicked(System.Collections.Generic.Dictionary<string, object> dictionary)
	{
		TallaFen.Tools.Shop.View.ShopButtonType shopButtonType = (TallaFen.Tools.Shop.View.ShopButtonType)((int)dictionary["ButtonType"]);
		TallaFen.Tools.Shop.IShopItem shopItem = (TallaFen.Tools.Shop.IShopItem)dictionary["Item"];
		string eventName = string.Empty;
		switch (shopButtonType) {
		case TallaFen.Tools.Shop.View.ShopButtonType.Purchase_Confirm:
			switch (shopItem.UnlockType) {
			case TallaFen.Tools.Shop.ItemUnlockType.Money:
				eventName = "UI_Purchase_Buy";
				break;
			case TallaFen.Tools.Shop.ItemUnlockType.Facebook:
				eventName = "UI_Purchase_Facebook";
				break;
			case TallaFen.Tools.Shop.ItemUnlockType.Twitter:
				eventName = "UI_Purchase_Twitter";
				break;
			default:
				if (!shopItem.IsActivated) {
					return;
				}
				eventName = "UI_Purchase_SELECT";
				break;
			}
			break;
		case TallaFen.Tools.Shop.View.ShopButtonType.Purchase_Cancel:
			eventName = "UI_Purchase_Cancel";
			break;
		case TallaFen.Tools.Shop.View.ShopButtonType.Lottery_Confirm:
			eventName = "UI_Lottery_Confirm";
			break;
		case TallaFen.Tools.Shop.View.ShopButtonType.Lottery_Share:
			eventName = "UI_Lottery_Share";
			break;
		case TallaFen.Tools.Shop.View.ShopButtonType.Lottery_Cancel:
			eventName = "UI_Lottery_Cancel";
			break;
		default:
			break;
		}
		if (!string.IsNullOrEmpty(eventName)) {
			AnalysisMgr.Inst.OnUIEvent(eventName);
		}
	}

	/// <summary>
	/// Failed purchases are ignored, and the currency name passed in is the reported unit. A null
	/// item means the no-ads product, reported only while IsNoAds is still false. Prices are sent
	/// in hundredths, so 1.5 becomes 150. Only items not yet activated are reported, and buying
	/// "Ball (30)" also grants 1000 coins.
	/// </summary>
	private void Shop_PurchaseReturned(string arg1, bool arg2, string currencyName, string recipt, string signature)
	{
		string productID = arg1;
		bool isSuccess = arg2;
		TallaFen.Tools.Shop.IShopItem item = TallaFen.Tools.Shop.Shop.Inst.GetItemByID(arg1);

		if (!isSuccess)
			return;
		
		string unit =TallaFen.Tools.Shop.Shop.Inst.NoadsPriceUnit;
		unit = currencyName;

		if (item == null) {
			if (!TallaFen.Tools.Shop.Shop.Inst.IsNoAds) {
				AnalysisMgr.Inst.OnAnalysisSDKCharge(unit, (int)(100.0f * TallaFen.Tools.Shop.Shop.Inst.NoadsPriceAmount), productID, "NoAds", recipt, signature, "cart");
			}
		}
		else if ( ! item.IsActivated) {
			if(item.Name == "Ball (30)")
			{
				AddCoin(1000);
				m_GameOverUI.UpdateCoinText(false);
			}
			AnalysisMgr.Inst.OnAnalysisSDKCharge(unit, (int)(100.0f * item.PriceAmount), productID, "Item", recipt, signature, "cart");
		}
	}

	/// <summary>
	/// Ignores null and the item already selected; otherwise it reloads the hero and tells the
	/// scene the hero changed.
	/// </summary>
	private void Shop_ItemSelected(TallaFen.Tools.Shop.IShopItem obj)
	{
		if (obj == null) {
			return;
		}
		if (obj == this.mCurrentShopItem) {
			return;
		}
		this.CurrentShopItem = obj;
		this.ReloadHero();
		SceneMgr.Inst.OnHeroChanged();
	}

	/// <summary>
	/// Saves the shop config, shows the main canvas again and resumes music if sound is on.
	/// Clearing mShopOpened means InitBanners will no longer hide the banner.
	/// </summary>
	private void Shop_Closed()
	{
		TallaFen.Tools.Shop.Shop.Inst.SaveConfig();
		this.m_UICanvas.gameObject.SetActive(true);
		if (AudioMgr.Inst.IsAudioOn) {
			AudioMgr.Inst.ResumeBackgroundAudio();
		}
		this.mShopOpened = false;
	}

	private void SwitchHeroSkin(TallaFen.Tools.Shop.IShopItem obj)
	{
		this.m_Hero.UpdateSkin(obj);
	}

	private void SetHeroVelocity(float pVelocity)
	{
		this.m_Hero.SetVerticalVelocity(pVelocity);
	}

	/// <summary>
	/// Runs 10 seconds after Start. If the shop is open at that moment, the new banner is hidden
	/// immediately.
	/// </summary>
	private void InitBanners()
	{
		TallaFen.Tools.IAP.IxlatorIAPSDK.initBannerAndInterstitial(0);
		if (this.mShopOpened) {
			TallaFen.Tools.IAP.IxlatorIAPSDK.hideBanner();
		}
	}
}
