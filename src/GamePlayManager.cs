/*
 * Drives one round of a gum-launching game, from the lobby through aiming, firing, flight and the
 * result screen, and sends session and funnel analytics around it. Update polls the static
 * currentPlayState every frame. A tap moves BeforeGum or ChewingGum forward, holding in Aiming
 * charges firePower while the angle sweeps, and a release or a five-second hold calls FireBullet.
 * FireBullet's coroutine spawns the bullet with a force built from aimingDegree and firePower.
 * DestroyFireBullet ends the flight and starts chained coroutines that place the distance flag,
 * update the record and open the reward popup. StartGamePlay must run before each round because it
 * resets the counters, flags and power limits that these steps read.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using PathologicalGames;

public class GamePlayManager : MonoSingleton<GamePlayManager>
{
	/// <summary>
	/// The round's state machine, shared as statics so other classes can read and set it;
	/// updatePlayerAnimationByPlayState compares it with beforePlayState so that an animation
	/// starts only on the frame the state changes.
	/// </summary>
	public static PlayerState currentPlayState = PlayerState.BeforeGum;
	public static PlayerState beforePlayState = PlayerState.BeforeGum;

	public static int currentBulletGumMapIndex = 0;
	public static int beforeBulletGumMapIndex = 0;

	public static int currentBulletGumMapIndexHeight = 0;
	public static int beforeBulletGumMapIndexHeight = 0;



	[SerializeField]
	public GameObject prefabBulletGum = null;

	public GameObject bulletGum = null;

	/// <summary>
	/// Degrees above horizontal. Each round starts at a random value from 1 to 75, the sweep keeps
	/// it within 0 to 89, and processFireBullet caps it at 87 before building the force.
	/// </summary>
	public static float aimingDegree = 45;
	/// <summary>
	/// Force magnitude for the shot: set to the minimum power at round start and raised toward
	/// maxSpeed while the button is held.
	/// </summary>
	public static float firePower = 1000;

	/// <summary>
	/// Overwritten each round with SpecDataManager's max and min power; firePower rises by their
	/// difference per scaled second of holding.
	/// </summary>
	public static float maxSpeed = 1000;
	public static float minSpeed = 250;
	public static float middleSpeed = 0;

	public Transform slowFocusPos;
	public Transform mouthPos;
	public Transform aiminingPos;

	public List<GameObject> detachedBirdList = new List<GameObject>();
	public List<GameObject> detachedBirdWhenBoostList = new List<GameObject>();
	public Transform detachedBirdsRoot = null;

	public Spine.Unity.SkeletonAnimation skeletonAnimationPlayer;

	// Flag
	public GameObject flagPrefab = null;
	public GameObject crownPrefab = null;
	public GameObject crown = null;
	public GameObject flagHigh = null;
	public GameObject flagCur = null;
	public Transform flagRoot = null;

	public GameObject auraObj = null;

	/// <summary>
	/// Either +1 or -1; updateAimingAngle flips it whenever the angle reaches 0 or 89.
	/// </summary>
	private int aimingDir = 1;
	/// <summary>
	/// Holding longer than this many unscaled seconds in Aiming fires automatically.
	/// </summary>
	private const float aimingMaxTime = 5f;
	public float aimingTime = 0f;

	public static bool isAppLaunchCompleted = false;

	/// <summary>
	/// False during the start coroutine, so taps in ChewingGum are ignored until the board is
	/// ready.
	/// </summary>
	public static bool isAimingReady = false;

	/// <summary>
	/// Accumulates scaled frame time in every Update; this class only ever increases it.
	/// </summary>
	public static float timeAfterCollision = 0f;

	public DateTime lastLoginDateTime = DateTime.Now;
	/// <summary>
	/// UTC time of the last pause, compared on resume to measure how long the app was away.
	/// </summary>
	private DateTime appPauseLastTime = DateTime.Now;

	/// <summary>
	/// When set, OnApplicationQuit skips saving user info.
	/// </summary>
	public bool deletedAllbyCheat = false;

	/// <summary>
	/// Set when the button is released less than 0.5 s into aiming. A quick tap therefore does not
	/// fire at once: charging continues as if held until the next release after 0.5 s or the 5 s
	/// timeout.
	/// </summary>
	private bool isMouseButtonUpVeryShortTime = false;
	/// <summary>
	/// Ensures the resume branch runs only after this instance has seen a pause.
	/// </summary>
	private bool IsAppPause = false;


	/// <summary>
	/// Runs the singleton setup: hides the aura, stores the current UTC timestamp under "WDate",
	/// restricts rotation to landscape and picks the text language.
	/// </summary>
	public override void Init()
	{
		base.Init();
		Debug.unityLogger.logEnabled = false;
		Debug.unityLogger.logEnabled = true;
		auraObj.SetActive(false);

		ObscuredPrefs.SetInt("WDate", GameUtils.ConvertToTimestamp(DateTime.UtcNow));

		DisableAutoRotation();

		// Any system language other than Korean falls back to "EN".
		string  localizationLanguage = "EN";

		if (Application.systemLanguage == SystemLanguage.English)
		{
			localizationLanguage = "EN";
		}
		else if (Application.systemLanguage == SystemLanguage.Korean)
		{
			localizationLanguage = "KR";
		}

		LocalizationText.SetLanguage(localizationLanguage);
		SpriteManager.Instance.InitLocalizedFont(localizationLanguage);
	}

	/// <summary>
	/// Permits only the two landscape orientations; AutoRotation then lets the device switch
	/// between them.
	/// </summary>
	public void DisableAutoRotation()
	{
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;

	}

	/// <summary>
	/// Classifies this launch for session analytics before the lobby opens.
	/// </summary>
	void Start()
	{
		AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");


		// Must come first: it sets IsFirstAppInstall, which the branch below reads.
		LoadLastLoginDateTime();
		if (GameDataManager.Instance.IsFirstAppInstall)
		{
			AppEventManager.Instance.SendAppEventPlayerSessionStart(-1, AppEventManager.SessionStartedAs.First_Launch);
		}
		else
		{
			string lastLoginDateTimeString = GameDataManager.GetSessionEndDateTimeString();
			// With no stored session end, the last session start is used instead. A fixed -100 is
			// sent when neither time is stored, and -101 is sent when the stored end lies in the
			// future.
			if (lastLoginDateTimeString == string.Empty)
			{
				string lastSessionStartDateTimeString = GameDataManager.GetSessionStartDateTimeString();
				if (lastSessionStartDateTimeString == string.Empty)
				{
					AppEventManager.Instance.SendAppEventPlayerSessionStart(-100, AppEventManager.SessionStartedAs.Relaunched);
				}
				else
				{
					int timeSpan = (int)(DateTime.Now - Convert.ToDateTime(lastSessionStartDateTimeString)).TotalSeconds;
					// A relaunch counts as a new session only after at least 600 seconds away; the
					// value sent is whole hours, so 90 minutes gives 1.
					if (timeSpan >= 10 * 60)
						AppEventManager.Instance.SendAppEventPlayerSessionStart((int)(DateTime.Now - Convert.ToDateTime(lastSessionStartDateTimeString)).TotalHours, AppEventManager.SessionStartedAs.Relaunched);
				}
			}
			else
			{
				int timeSpan = (int)(DateTime.Now - Convert.ToDateTime(lastLoginDateTimeString)).TotalSeconds;
				if (timeSpan < 0)
				{
					AppEventManager.Instance.SendAppEventPlayerSessionStart(-101, AppEventManager.SessionStartedAs.Relaunched);
				}
				else if (timeSpan >= 10 * 60)
				{
					AppEventManager.Instance.SendAppEventPlayerSessionStart((int)(DateTime.Now - Convert.ToDateTime(lastLoginDateTimeString)).TotalHours, AppEventManager.SessionStartedAs.Relaunched);
				}
			}
		}
		// Stamped only after the comparisons above, so they read the previous session's start
		// rather than this one.
		GameDataManager.SetSessionStartDateTimeString();

		AppEventManager.Instance.SendAppEventInitialLaunchFunnel((int)AppEventManager.InitialLaunchFunnelSteps._01AppLaunched, AppEventManager.InitialLaunchFunnelParameter.Null);
		AppEventManager.Instance.SendAppEventInitialLaunchFunnel((int)AppEventManager.InitialLaunchFunnelSteps._02TitleScreenIsDisplayed, AppEventManager.InitialLaunchFunnelParameter.Null);


		LocalDataManager.Init_USER_INFO();

		BgmManager.Instance.RefreshBgmVolume();

		UIManager.Instance.TurnOnPanel(PanelState.Lobby);
		UIManager.Instance.CheckAndShowRewardPopup();
		skeletonAnimationPlayer.AnimationState.SetAnimation(0, "idle", true);
		skeletonAnimationPlayer.skeleton.SetSkin(GameUtils.GetCurrentGumSkinName());

		// Marks that Start has finished and the lobby has been shown.
		isAppLaunchCompleted = true;

		EffectManager.Instance.DespawnAllOmgEff();
	}


	/// <summary>
	/// Shows the GDPR popup only when the stored flag is still false and the server header enables
	/// the notice; this method only reads the flag.
	/// </summary>
	public void CheckPopupWhenFirstAppLaunch()
	{
		if (!ObscuredPrefs.GetBool("GDPR_SHOWN", false) && DataManager.Instance.DBDatas.header.EnableGdprNotice == 1)
		{
			UIManager.Instance.TurnOnPopup(PopupType.Gdpr);
		}
	}


	/// <summary>
	/// Resets per-round counters, with 3 batteries and no ejections used, and counts the play. If
	/// funnel step 03 is already recorded, only the step 98 check runs; otherwise step 03 is
	/// recorded now.
	/// </summary>
	public void StartGamePlay()
	{
		GameDataManager.ejectionUsedCount = 0;

		GameDataManager.batteryCount = 3;
		UIManager.Instance.RefreshEjectionBattery();

		UIManager.Instance.updateEmergencyEjectionButton(false);
		UIManager.Instance.countDownBoard.SetActive(false);


		AppEventManager.m_TempBox.sessionGamePlayCount += 1;
		GameDataManager.totalPlayCount += 1;
		GameDataManager.playCountForPackagePopup += 1;

		AppEventManager.m_TempBox.countBoostUsed = 0;

		int funnelStep = (int)AppEventManager.InitialLaunchFunnelSteps._03GameStartButtonClicked;
		if (AppEventManager.Instance.CheckContainInitialFunnelStep(funnelStep) == true)
			SendGameStartedInitialFunnel();
		else
			AppEventManager.Instance.SendAppEventInitialLaunchFunnel(funnelStep, AppEventManager.InitialLaunchFunnelParameter.Null);
			
		AppEventManager.Instance.SendAppEventGameStarted();
		
		// The aura must be set before the coroutine and before FireBullet, because
		// InitBirdCountForBoost reads the startBoostStep that InitAura may raise.
		InitAura();

		StartCoroutine(processStartGamePlay());
	}

	/// <summary>
	/// A missing "LastLoginDateTime" marks a first install. The key is then overwritten with the
	/// current time, so a second call in the same run would report that this is not a first
	/// install.
	/// </summary>
	public void LoadLastLoginDateTime()
	{
		string lastLoginDateTimeString = PlayerPrefs.GetString("LastLoginDateTime", string.Empty);
		if (lastLoginDateTimeString == string.Empty)
		{
			GameDataManager.Instance.IsFirstAppInstall = true;
			lastLoginDateTime = DateTime.Now;
		}
		else
		{
			GameDataManager.Instance.IsFirstAppInstall = false;
			lastLoginDateTime = Convert.ToDateTime(lastLoginDateTimeString);
		}

		PlayerPrefs.SetString("LastLoginDateTime", DateTime.Now.ToString());
		PlayerPrefs.Save();
	}


	/// <summary>
	/// Prepares a round over about 0.9 seconds. The 0.5 s wait lets the Game panel and chewing
	/// animation show first, and the 0.4 s wait afterward delays isAimingReady so an early tap
	/// cannot start aiming.
	/// </summary>
	IEnumerator processStartGamePlay()
	{
		isAimingReady = false;

		BgmManager.Instance.StopBgm();
		EffectManager.Instance.DespawnAllOmgEff();

		maxSpeed = SpecDataManager.GetMaxPower();
		minSpeed = SpecDataManager.GetMinPower();
		// Midpoint of the two limits; for example, a min of 250 and a max of 1000 give 625.
		middleSpeed = minSpeed + (maxSpeed - minSpeed) * 0.5f;
		firePower = SpecDataManager.GetMinPower();

		currentPlayState = PlayerState.ChewingGum;
		UIManager.Instance.TurnOnPanel(PanelState.Game);
		GamePlayManager.Instance.skeletonAnimationPlayer.skeleton.SetSkin(GameUtils.GetCurrentGumSkinName());

		yield return new WaitForSeconds(0.5f);

		UIManager.Instance.tutorialPanel.SetActive(true);
		UIManager.Instance.SetAimingBoard(true);
		UIManager.Instance.uiBoosterGageObj.SetActive(false);
		
		BackgroundManager.Instance.StartGamePlay();
		CameraManager.Instance.StartGamePlay();
		EffectManager.Instance.StartGamePlay();

		GameDataManager.distance = 0f;
		GameDataManager.detachBonusCoin = 0;
		GameDataManager.inCoin = 0;
		GameDataManager.totalWeight = 0;
		GameDataManager.totalBirdCount = 0;

		// Old flags are destroyed before the new record flag is made, so crown and flagHigh always
		// refer to this round's objects.
		DestroyFlags();
		InstantiateFlagHighAndCrown();
		DestroyFireBullet();
		DespawnDetachedBirds();

		aimingDegree = UnityEngine.Random.Range(1f, 75f);

		GameDataManager.playCountAfterAd += 1;
		GameDataManager.playCountAfterInterstitialAd += 1;
		GameDataManager.isAfterGameReward = false;

		yield return new WaitForSeconds(0.4f);
		isAimingReady = true;

		SoundManager.Instance.PlaySound(SoundType.sfx_gulp);
	}

	/// <summary>
	/// Moves the crown onto the current flag at the same local offset and scale used in
	/// InstantiateFlagHighAndCrown. Turning it off and on fires its disable and enable callbacks
	/// again. flagCur must exist; the result flow calls this only after InstantiateFlagCur.
	/// </summary>
	public void MoveCrownToFlagCur()
	{
		if (crown != null)
		{
			crown.transform.SetParent(flagCur.transform);
			crown.transform.localPosition = new Vector3(0.125f, 1.72f, 0f);
			crown.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

			crown.SetActive(false);
			crown.SetActive(true);
		}
	}

	public void InstantiateFlagCur()
	{
		// The distance comes from the camera's world x, clamped at 0, and is also stored as the
		// round's distance.
		GameDataManager.distance = Instance.GetFlyDistance();
		GameObject generatedFlag = Instantiate(flagPrefab);
		generatedFlag.transform.SetParent(flagRoot);
		generatedFlag.transform.localPosition = new Vector3(GameDataManager.distance, 0f);
		generatedFlag.transform.localScale = Vector3.one;
		generatedFlag.GetComponent<Flag>().SetDistanceText((int)GameDataManager.distance);
		// Sorting orders 23 and 24 draw this flag above the record flag, which uses 21 and 22.
		generatedFlag.GetComponent<SpriteRenderer>().sortingOrder = 23;
		generatedFlag.GetComponentInChildren<UnityEngine.Rendering.SortingGroup>().sortingOrder = 24;
		flagCur = generatedFlag;
	}

	public void InstantiateFlagHighAndCrown()
	{
		// Flag
		GameObject generatedFlag = Instantiate(flagPrefab);
		generatedFlag.transform.SetParent(flagRoot);
		// A record of 1 or less puts the record flag at x = -100, away from the start area.
		generatedFlag.transform.localPosition = new Vector3(GameDataManager.highDistance <= 1 ? -100 : GameDataManager.highDistance, 0f);
		generatedFlag.transform.localScale = Vector3.one;
		generatedFlag.GetComponent<Flag>().SetDistanceText((int)GameDataManager.highDistance);
		generatedFlag.GetComponent<SpriteRenderer>().sortingOrder = 21;
		generatedFlag.GetComponentInChildren<UnityEngine.Rendering.SortingGroup>().sortingOrder = 22;
		flagHigh = generatedFlag;

		// Crown
		GameObject generatedCrown = Instantiate(crownPrefab);
		generatedCrown.transform.SetParent(flagHigh.transform);
		generatedCrown.transform.localPosition = new Vector3(0.125f, 1.72f, 0f);
		generatedCrown.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		crown = generatedCrown;
	}

	/// <summary>
	/// References are nulled because Unity destroys objects only at the end of the frame, and later
	/// null checks must see the flags as gone.
	/// </summary>
	public void DestroyFlags()
	{
		if (crown != null)
		{
			Destroy(crown);
			crown = null;
		}

		if (flagHigh != null)
		{
			Destroy(flagHigh);
			flagHigh = null;
		}

		if (flagCur != null)
		{
			Destroy(flagCur);
			flagCur = null;
		}
	}

	/// <summary>
	/// Returns every detached bird to the "Game" pool and empties the list;
	/// detachedBirdWhenBoostList is not touched here.
	/// </summary>
	public void DespawnDetachedBirds()
	{
		for (int i = 0; i < detachedBirdList.Count; ++i)
		{
			PoolManager.Pools["Game"].Despawn(detachedBirdList[i].transform);
		}
		detachedBirdList.Clear();
	}

	/// <summary>
	/// Picks the per-frame UI work for the current state: the board only while chewing, the angle
	/// sweep plus the board while aiming, and the booster gauge in flight.
	/// </summary>
	private void updateAimingControl()
	{
		if (currentPlayState == PlayerState.ChewingGum)
		{
			updateAimingBar();
		}
		else if (currentPlayState == PlayerState.Aiming)
		{
			updateAimingAngle();
			updateAimingBar();
		}
		else if (currentPlayState == PlayerState.Fly)
		{
			updateBoostProgressBar();
		}
	}

	/// <summary>
	/// Sweeps at 250 degrees per second, about 4.2 degrees per frame at 60 fps, so going from 0 to
	/// 89 takes about 0.36 s. Past either bound the value is clamped and the direction is reversed.
	/// </summary>
	private void updateAimingAngle()
	{
		float aimingArrowSlowSpeed = 250f;

		aimingDegree += aimingDir * aimingArrowSlowSpeed * Time.deltaTime;
		if (aimingDegree > 89f)
		{
			aimingDegree = 89f;
			aimingDir = -aimingDir;
		}
		if (aimingDegree < 0f)
		{
			aimingDegree = 0f;
			aimingDir = -aimingDir;
		}
	}

	private void updateAimingBar()
	{
		UIManager.Instance.updateAimingArrowDegree(aimingDegree);
		UIManager.Instance.updateAimingArrowFirePower(firePower);
		UIManager.Instance.updateShakeAimingArrow();
	}

	private void updateBoostProgressBar()
	{
		UIManager.Instance.updateBoosterGage();
	}



	/// <summary>
	/// Switching to FireSlow at once stops Update from reading more aiming input and starts the
	/// fire animation on the next frame.
	/// </summary>
	public void FireBullet()
	{
		UIManager.needShakeAimingBoardWeak = false;

		currentPlayState = PlayerState.FireSlow;

		UIManager.Instance.SetAimingBoard(false);

		InitBirdCountForBoost();

		StartCoroutine(processFireBullet());
	}


	/// <summary>
	/// Gum indices 8 and 9 guarantee a start boost step of at least 1; the aura is shown for steps
	/// 1 and 2 and hidden otherwise.
	/// </summary>
	public void InitAura()
	{
		if (GameDataManager.gumEquipIndex == 8 || GameDataManager.gumEquipIndex == 9)
		{
			GameDataManager.startBoostStep = Mathf.Max(GameDataManager.startBoostStep, 1);
		}

		auraObj.SetActive(false);
		if (GameDataManager.startBoostStep == 2)
		{
			auraObj.SetActive(true);
		}
		else if(GameDataManager.startBoostStep == 1)
		{
			auraObj.SetActive(true);
		}
	}

	/// <summary>
	/// For a start boost, preloads the bird count at 110% of GetBoostCount for that step,
	/// truncated; a count of 20 gives 22.
	/// </summary>
	public void InitBirdCountForBoost()
	{
		GameDataManager.beforeBoostStep = 0;
		GameDataManager.birdCountForBoost = 0;
		if (GameDataManager.startBoostStep == 2)
		{
			GameDataManager.birdCountForBoost = (int)(GameUtils.GetBoostCount(2) * 1.1f);
		}
		else if (GameDataManager.startBoostStep == 1)
		{
			GameDataManager.birdCountForBoost = (int)(GameUtils.GetBoostCount(1) * 1.1f);
		}
	}

	IEnumerator processFireBullet()
	{
		SoundManager.Instance.StopLoopSound();
		SoundManager.Instance.PlaySound(SoundType.sfx_fire);
		BgmManager.Instance.PlayBgm2();


		// Realtime waits are used because timeScale is changed below, and a scaled wait would
		// stretch while time is slowed.
		yield return new WaitForSecondsRealtime(0.1f);

		// Auto aiming replaces the player's input with 45 degrees and full power, which always
		// lands in the bonus window.
		if (GameDataManager.isAutoAiming)
		{
			aimingDegree = 45;
			firePower = SpecDataManager.GetMaxPower();
		}

		bool isOmg = false;
		float bonusPowerRatio = 1f;
		if (aimingDegree >= 87)
		{
			aimingDegree = 87;
		}

		// Bonus window from 30 to 60 degrees: the ratio is 1.2 + 0.5 × (1 − |angle − 45| / 15). At
		// 45 it gives 1.7, at 30 or 60 it gives 1.2, and at 50 it gives about 1.53.
		if (aimingDegree >= 30 && aimingDegree <= 60)
		{
			isOmg = true;
			bonusPowerRatio = (1 + 0.5f * (1 - (Mathf.Abs(aimingDegree - 45) / 15))) + 0.2f;
			EffectManager.Instance.SpawnOmgEff();
		}
		// Slow motion at one fifth speed for one real second before the bullet appears.
		Time.timeScale = 0.2f;
		yield return new WaitForSecondsRealtime(1f);
		Time.timeScale = 1f;


		// Any bullet left over from an earlier shot is destroyed so that only one exists.
		if (bulletGum != null)
		{
			Destroy(bulletGum);
			bulletGum = null;
		}
		bulletGum = Instantiate(prefabBulletGum);
		bulletGum.transform.position = mouthPos.position;

		bulletGum.GetComponent<BulletGum>().gumRoofEffectRoot.localScale = Vector3.zero;
		bulletGum.GetComponent<BulletGum>().RefreshGumSkin();
		bulletGum.GetComponent<BulletGum>().RefreshTailEff();

		// Unit direction from the angle; at 45 degrees it is about (0.707, 0.707).
		float radians = aimingDegree * Mathf.Deg2Rad;
		Vector2 degreeVector = new Vector3(Mathf.Cos(radians), Mathf.Sin(radians));


		// Power bucket for analytics, from the share of max power: 1 or more is Full, 0.8 or more
		// is High, 0.5 or more is Medium, and anything lower is Low. For example, 700 of 1000 is
		// Medium.
		float powerRangeRatio = (firePower / SpecDataManager.GetMaxPower());
		AppEventManager.PowerRange powerRange = AppEventManager.PowerRange.Full;
		if (powerRangeRatio >= 1)
		{
			powerRange = AppEventManager.PowerRange.Full;
		}
		else if (powerRangeRatio >= 0.8f)
		{
			powerRange = AppEventManager.PowerRange.High;
		}
		else if (powerRangeRatio >= 0.5f)
		{
			powerRange = AppEventManager.PowerRange.Medium;
		}
		else
		{
			powerRange = AppEventManager.PowerRange.Low;
		}
		AppEventManager.m_TempBox.powerRange = powerRange;


		// Angle bucket for analytics: below 37 is Lower, above 53 is Upper, and anything from 37
		// to 53 is Middle.
		AppEventManager.AngleRange angleRange = AppEventManager.AngleRange.Middle;
		if (aimingDegree < 37)
		{
			angleRange = AppEventManager.AngleRange.Lower;
		}
		else if (aimingDegree > 53)
		{
			angleRange = AppEventManager.AngleRange.Upper;
		}

		AppEventManager.m_TempBox.angleRange = angleRange;


		// Force is the unit direction times firePower; for example, 1000 at 45 degrees gives about
		// (707, 707). In the bonus case firePower itself is multiplied, so it keeps the boosted
		// value afterward.
		if (!isOmg)
		{
			degreeVector.x *= firePower;
			degreeVector.y *= firePower;
		}
		else
		{
			Debug.Log(">>>>>>>>> !!!!! / " + firePower + " // " + bonusPowerRatio + " // " + aimingDegree);
			firePower *= bonusPowerRatio;
			degreeVector.x *= firePower;
			degreeVector.y *= firePower;

			bulletGum.GetComponent<BulletGum>().effGumOmg.SetActive(true);
		}
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> FIRE !!!!! / " + aimingDegree + " // " + firePower);

		float gravityScale = DataManager.Instance.DBDatas.header.GravityScale;
		Debug.Log("**********=========> / gravityScale / " + gravityScale);
		bulletGum.GetComponent<Rigidbody2D>().gravityScale = gravityScale;
		bulletGum.GetComponent<Rigidbody2D>().AddForce(degreeVector);

		float torqForce = 2f;
		bulletGum.GetComponent<Rigidbody2D>().AddTorque(torqForce);


		// The state changes to Fly only after the force is applied, and updateAimingControl then
		// switches to the booster gauge.
		currentPlayState = PlayerState.Fly;
		EffectManager.Instance.DespawnAllOmgEff();


		UIManager.Instance.uiBoosterGageObj.SetActive(true);
		auraObj.SetActive(false);

		if (isOmg)
		{
			EffectManager.Instance.SpawnOmgCameraEff();
			StartCoroutine(processSpawnOmgCameraEff());
		}
	}

	/// <summary>
	/// Removes the camera effect after 2 s; the bullet may have been destroyed in the meantime,
	/// hence the null check.
	/// </summary>
	IEnumerator processSpawnOmgCameraEff()
	{
		yield return new WaitForSeconds(2f);
		EffectManager.Instance.DespawnOmgCameraEff();
		if (bulletGum != null)
		{
			bulletGum.GetComponent<BulletGum>().effGumOmg.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing without a live bullet, so repeated calls are harmless. The roof scale and bird
	/// list are read, and the birds detached, before the bullet is destroyed. The state then
	/// becomes Destroy and the result flow starts.
	/// </summary>
	public void DestroyFireBullet()
	{
		if (bulletGum != null)
		{
			UIManager.Instance.updateEmergencyEjectionButton(false);

			EffectManager.Instance.ShowDestroyEffect(bulletGum.transform.position, bulletGum.transform.Find("GumRoofEffect").localScale);

			if (bulletGum.GetComponent<BulletGum>().birdList.Count > 0)
				EffectManager.Instance.SpawnBloodEff(bulletGum.transform.position);

			bulletGum.GetComponent<BulletGum>().DetachBirdsFromGum();
			Destroy(bulletGum);
			bulletGum = null;

			currentPlayState = PlayerState.Destroy;

			BgmManager.Instance.StopBgm();
			SoundManager.Instance.PlaySound(SoundType.sfx_goal_2);

			CameraManager.needShakeCameraStrong = true;

			GamePlayManager.Instance.ContinueResultFlow();
		}
	}

	/// <summary>
	/// Distance is the main camera's world x, never below 0.
	/// </summary>
	public float GetFlyDistance()
	{
		float flyDistance = Camera.main.transform.position.x;
		if (flyDistance < 0)
			flyDistance = 0f;
		return flyDistance;
	}


	public void ContinueResultFlow()
	{
		StartCoroutine(processContinueResultFlow());
	}

	/// <summary>
	/// Result sequence: 0.2 s of strong shake, then 1 s before the current flag is placed and the
	/// record is checked, then 1 s more before the Result panel opens.
	/// </summary>
	IEnumerator processContinueResultFlow()
	{
		EffectManager.Instance.DespawnAllOmgEff();

		yield return new WaitForSeconds(0.2f);

		CameraManager.needShakeCameraStrong = false;

		yield return new WaitForSeconds(1f);

		GamePlayManager.Instance.InstantiateFlagCur();

		bool isNewRecord = false;
		// Only a strictly greater distance sets a record, so equalling the record does not move
		// the crown.
		if (GameDataManager.distance > GameDataManager.highDistance)
		{
			GameDataManager.highDistance = GameDataManager.distance;
			isNewRecord = true;
			AppEventManager.m_TempBox.isHighScore = true;
		}

		if(isNewRecord)
		{
			BgmManager.Instance.PlayBgm4();
			MoveCrownToFlagCur();
		}

		yield return new WaitForSeconds(1f);

		UIManager.Instance.TurnOnPanel(PanelState.Result);

		// The wait before the bird results is 1 s, or 3 s when a bird notice is shown.
		float waitSec = 1.0f;
		UIManager.Instance.CountCatchedBirds();
		if (UIManager.Instance.CountNoticeBird() > 0)
		{
			UIManager.Instance.birdNotice.SetActive(true);
			UIManager.Instance.InstantiateNoticeBird();
			waitSec = 3.0f;
		}
		StartCoroutine(processContinueResultFlow2(waitSec));
	}

	IEnumerator processContinueResultFlow2(float waitSec)
	{
		yield return new WaitForSeconds(waitSec);
		
		UIManager.Instance.DestroyBirdNotices();

		UIManager.Instance.birdNotice.SetActive(false);
		// Waits for the bird-result coroutine to finish before removing its objects.
		yield return StartCoroutine(UIManager.Instance.processInstantiateBirdResults());
		UIManager.Instance.DestroyBirdResults();

		int funnelStep = (int)AppEventManager.InitialLaunchFunnelSteps._04FirstPlayFinished;
		if (AppEventManager.Instance.CheckContainInitialFunnelStep(funnelStep) == true)
			SendGameEndedInitialFunnel();
		else
			AppEventManager.Instance.SendAppEventInitialLaunchFunnel(funnelStep, AppEventManager.InitialLaunchFunnelParameter.Null);

		// The time-away reward popup may have opened on a return while the birds were counted.
		while (UIManager.Instance.currentPopup != null)
		{
			yield return null;
		}

		UIManager.Instance.TurnOnPopup(PopupType.GameReward);
	}



	/// <summary>
	/// Returns to the lobby after a short silence. The info popup appears only while INFO_COUNT is
	/// below 1, so only once; every later return checks the rating popup instead.
	/// </summary>
	public void ContinueResultFlow3()
	{
		StartCoroutine(processContinueResultFlow3());
	}

	IEnumerator processContinueResultFlow3()
	{
		BgmManager.Instance.StopBgm();
		yield return new WaitForSeconds(0.5f);
		BgmManager.Instance.PlayBgm3();

		UIManager.Instance.TurnOnPanel(PanelState.Lobby);


		int infoCount = PlayerPrefs.GetInt("INFO_COUNT", 0);
		if (infoCount < 1)
		{
			UIManager.Instance.TurnOnInfoPopup();
			infoCount += 1;
			PlayerPrefs.SetInt("INFO_COUNT", infoCount);
		}
		else
		{
			UIManager.Instance.CheckAndTurnOnRatingPopup();
		}
	}

	/// <summary>
	/// Starts an animation only on the frame the state changes; beforePlayState is updated every
	/// frame, so each change is handled once.
	/// </summary>
	private void updatePlayerAnimationByPlayState()
	{
		if(beforePlayState != currentPlayState)
		{
			Debug.Log("@@@@@@ currentPlayState / " + currentPlayState);

			switch(currentPlayState)
			{
				case PlayerState.Lobby:
				case PlayerState.BeforeGum:
					{
						skeletonAnimationPlayer.AnimationState.SetAnimation(0, "idle", true);
					}
					break;
				case PlayerState.ChewingGum:
					{
						skeletonAnimationPlayer.AnimationState.SetAnimation(0, "Gum_start", false);
						// The loop is queued to begin 1.2 s after the start animation.
						skeletonAnimationPlayer.AnimationState.AddAnimation(0, "Gum_loop", true, 1.2f);
					}
					break;
				case PlayerState.Aiming:
					{
						skeletonAnimationPlayer.AnimationState.SetAnimation(0, "Gum_end", false);
					}
					break;
				case PlayerState.FireSlow:
					{
						// The fire animation is chosen from the final angle: below 30 uses fire_0,
						// above 60 uses fire_100, and anything from 30 to 60 uses fire_50.
						string animation_name = "Gum_fire_50";

						if (aimingDegree < 30)
						{
							animation_name = "Gum_fire_0";
						}
						else if (aimingDegree > 60)
						{
							animation_name = "Gum_fire_100";
						}

						skeletonAnimationPlayer.AnimationState.SetAnimation(0, animation_name, false);
					}
					break;
				case PlayerState.Fly:
					{
						
					}
					break;
			}
		}

		beforePlayState = currentPlayState;
	}


	public void Boost()
	{
		if (bulletGum != null)
		{
			bulletGum.GetComponent<BulletGum>().Boost();
		}
	}

	/// <summary>
	/// Animation and UI update before input handling, so a state change made by input is animated
	/// on the following frame.
	/// </summary>
	private void Update()
	{
		timeAfterCollision += Time.deltaTime;
		updatePlayerAnimationByPlayState();
		updateAimingControl();
		if (currentPlayState == PlayerState.BeforeGum)
		{
			if (Input.GetMouseButtonDown(0))
			{
				currentPlayState = PlayerState.ChewingGum;
			}
		}
		else if (currentPlayState == PlayerState.ChewingGum)
		{
			if (isAimingReady == true)
			{
				if (Input.GetMouseButtonDown(0))
				{
					UIManager.Instance.tutorialPanel.SetActive(false);
					isMouseButtonUpVeryShortTime = false;

					aimingTime = 0f;
					currentPlayState = PlayerState.Aiming;
					SoundManager.Instance.PlayLoopSound(SoundType.sfx_chewing_loop);
				}
			}
		}
		else if (currentPlayState == PlayerState.Aiming)
		{
			if (Input.GetMouseButton(0) || isMouseButtonUpVeryShortTime)
			{
				// The timeout uses unscaled time, so it runs at real speed even if timeScale
				// changes.
				aimingTime += Time.unscaledDeltaTime;

				// After 3 s of holding, the aiming board starts to shake as a warning before the
				// auto-fire.
				if (aimingTime > 3f)
				{
					UIManager.needShakeAimingBoardWeak = true;
				}

				if (aimingTime > aimingMaxTime)
				{
					AppEventManager.m_TempBox.isAutoRelease = true;

					// Returns at once so that power is not charged further and the release check
					// below cannot fire a second time.
					FireBullet();
					return;
				}

				// Power rises by (max − min) per scaled second, so it goes from min to max in
				// about one second; 250 to 1000 takes 1 s, and it is then held at max.
				firePower += Time.deltaTime * (maxSpeed - minSpeed);
				if (firePower > maxSpeed)
				{
					firePower = maxSpeed;
				}
			}

			if (Input.GetMouseButtonUp(0))
			{
				// A release within 0.5 s does not fire; it sets the quick-tap flag that keeps
				// charging going.
				if (aimingTime < 0.5f)
				{
					isMouseButtonUpVeryShortTime = true;
					return;
				}

				AppEventManager.m_TempBox.isAutoRelease = false;
				FireBullet();
			}
		}



	}


	void OnApplicationQuit()
	{
		if (!deletedAllbyCheat)
		{
			LocalDataManager.Save_USER_INFO();
		}
	}

	/// <summary>
	/// On pause, user info is saved and the UTC time is recorded. On resume, the session start is
	/// refreshed and the reward popup is checked; an absence of 600 seconds or more also counts as
	/// a new session, reported in whole hours.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{

			LocalDataManager.Save_USER_INFO();
			appPauseLastTime = DateTime.UtcNow;
			IsAppPause = true;
		}
		else
		{
			if (IsAppPause)
			{
				Debug.Log("=========== IsAppPause / " + IsAppPause + " // " + GameDataManager.Instance.IsFirstSession);

				GameDataManager.SetSessionStartDateTimeString();
				UIManager.Instance.CheckAndShowRewardPopup();

				TimeSpan durationTimeSpan = DateTime.UtcNow - appPauseLastTime;
				if (durationTimeSpan.TotalSeconds >= 10 * 60)
				{
					Debug.Log("@@@@@@@@@  durationTimeSpan.TotalSeconds / " + durationTimeSpan.TotalSeconds);

					GameDataManager.Instance.IsFirstSession = false;

					AppEventManager.Instance.SendAppEventPlayerSessionStart((int)(DateTime.UtcNow - appPauseLastTime).TotalHours, AppEventManager.SessionStartedAs.Resumed);

					GameDataManager.SetSessionEndDateTimeString();
				}
			}
		}
	}

	/// <summary>
	/// Sends step 98 only for a first install that is still in its first session; step 99 below
	/// uses the same check.
	/// </summary>
	void SendGameStartedInitialFunnel()
	{
		if (GameDataManager.Instance.IsFirstAppInstall == false)
			return;
		if (GameDataManager.Instance.IsFirstSession == false)
			return;
		AppEventManager.Instance.SendAppEventInitialLaunchFunnel((int)AppEventManager.InitialLaunchFunnelSteps._98GameStarted, AppEventManager.InitialLaunchFunnelParameter.Null);
	}
	void SendGameEndedInitialFunnel()
	{
		if (GameDataManager.Instance.IsFirstAppInstall == false)
			return;
		if (GameDataManager.Instance.IsFirstSession == false)
			return;
		AppEventManager.Instance.SendAppEventInitialLaunchFunnel((int)AppEventManager.InitialLaunchFunnelSteps._99GameEnded, AppEventManager.InitialLaunchFunnelParameter.Null);
	}


	/// <summary>
	/// buyIndex must be set before BuyProduct, because the success handler reads it to choose
	/// effects and tickets.
	/// </summary>
	public static int buyIndex;
	public static bool purchaseComplete;

	public void BuyProduct()
	{
		MonoSingleton<IAPManager>.Instance.BuyProduct(buyIndex, OnSuccess, OnFailed);
	}

	private void OnSuccess(UnityEngine.Purchasing.PurchaseEventArgs args)
	{
		Debug.Log("OnSuccess");

		Success();
	}

	/// <summary>
	/// Indices 0, 4, 5 and 6 are ticket products: 0 and 4 give 50 tickets, 5 gives 100 and 6 gives
	/// 200, reported as earned in the shop.
	/// </summary>
	private void Success()
	{        
		purchaseComplete = true;

		// 이펙트 생성
		EffectManager.Instance.SpawnPurchaseEffs(buyIndex);

		if (buyIndex == 0 ||
		    buyIndex >= 4 && buyIndex <= 6)
		{
			GameDataManager.isTicketPurchased = true;

			int ticket = 50; // 상품을 구매했다면 티켓은 반드시 50. 상품 제외한 나머지는 switch문을 거치면서 정해짐
			switch (buyIndex)
			{
				case 4: case 0: ticket = 50; break;
				case 5: ticket = 100; break;
				case 6: ticket = 200; break;
			}
			AppEventManager.Instance.SendAppEventTicketEarned(ticket, "Shop");
		}
	}

	private void OnFailed(UnityEngine.Purchasing.PurchaseFailureReason args)
	{
		Debug.Log("OnFailed");
	}


	/// <summary>
	/// The battery count is floored at 0, but the use count still rises and the event is still sent
	/// when it is already 0; the ejection is played only while a bullet exists.
	/// </summary>
	public void ActEmergencyEjection(string ejectionUsedBy)
	{
		GameDataManager.batteryCount -= 1;
		if (GameDataManager.batteryCount < 0)
		{
			GameDataManager.batteryCount = 0;
		}
		GameDataManager.ejectionUsedCount += 1;


		AppEventManager.Instance.SendAppEventEjectionUsed(GameDataManager.ejectionUsedCount, ejectionUsedBy);

		UIManager.Instance.RefreshEjectionBattery();

		if (bulletGum != null)
			bulletGum.GetComponent<BulletGum>().PlayEmergencyEjection();
	}

}
