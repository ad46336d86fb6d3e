/*
 * Sends analytics events to Facebook App Events and can mirror each one to a Jandi chat webhook.
 * Each public SendAppEvent method builds a string-keyed dictionary, fills the common values
 * through AppEventCommonParameters, adds its own keys and calls SendAppEvent. SendAppEvent drops
 * the event until the Facebook SDK is initialized, adds the client version and then forwards it.
 * Per-session counters and the last game's ranges live in the static m_TempBox, which other game
 * code fills and SendAppEventPlayerSessionStart resets. The initial-launch funnel keeps pastStep
 * and timeLastStep on the singleton, so most funnel steps are logged once and timed relative to
 * the previous step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Facebook.Unity;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Selects which webhook, if any, receives mirrored events. None turns mirroring off.
/// </summary>
public enum JandiConnectType
{
	None,
	UnityEditor,
	QATeam,
	AnalitycsTeam,
};

/// <summary>
/// The payload is serialized to JSON for the webhook. body holds the event name, and each
/// connectInfo entry becomes one title/description row.
/// </summary>
public class JandiAppEvent
{
	public string body;
	public string connectColor;
	public List<JandiConnectInfo> connectInfo;
}

public class JandiConnectInfo
{
	public object description;
	public string title;

	public JandiConnectInfo(string _t, object _d)
	{
		title = _t;
		description = _d;
	}
}

/// <summary>
/// Mutable scratch state shared through AppEventManager.m_TempBox.
/// AppEventCommonParameters.SetParam reads it, so callers must set fields such as adPlacement or
/// the ranges before sending an event that includes them.
/// </summary>
public class AppEventTempBox
{
	public AppEventManager.PowerRange powerRange;
	public AppEventManager.AngleRange angleRange;
	public bool isAutoRelease;
	public bool isHighScore;
	public AdRewardType adPlacement;
	public int countBoostUsed; // 각 세션당 증속기 사용 횟수

	// 30min session
	public int sessionGameClearCount;
	public int sessionGameFailCount;
	public int sessionGamePlayCount;
	public int interstitialShowCountForInitialFunnel; //인터스티셜 카운트

	/// <summary>
	/// Clears only the per-session counters. powerRange, angleRange, the flags and adPlacement keep
	/// their last values.
	/// </summary>
	public void InitSessionStart()
	{
		countBoostUsed = 0;
		sessionGameClearCount = 0;
		sessionGameFailCount = 0;
		sessionGamePlayCount = 0;
		interstitialShowCountForInitialFunnel = 0;
	}

	public void InitGamePlay()
	{
	}
}


public class AppEventManager : MonoSingleton<AppEventManager>
{
	public enum PowerRange
	{
		Full, //100%
		High, //70% 이상
		Medium, //70~40%
		Low, //40% 이하
	}

	public enum AngleRange
	{
		Middle, //발사각도 11~66
		Upper, //11이하
		Lower, //66도이상
	}

	public enum AdAccessedBy
	{
		Double_Coin_Game_Result,
		Double_Coin_Offline_Reward,
		Free_Upgrade,
		Etc,
	}

	public enum AdCompletedStepReached
	{
		None,
		Popup_Opened,
		Clicked_ADWatching_Button,
		Completed
	}

	public enum SessionStartedAs
	{
		Resumed,
		Relaunched,
		First_Launch,
	}

	public enum CostType
	{
		Coin,
		AD,
		Ticket,
	}

	public enum InitialLaunchFunnelSteps
	{
		_01AppLaunched,
		_02TitleScreenIsDisplayed,
		_03GameStartButtonClicked,
		_04FirstPlayFinished,
		_04_2RewardAdButtonClicked,
		_04_3RewardAdWatchingCompleted,
		_05RewardClaimButtonClicked,
		_06FirstUpgradeCompleted,
		_97InterstitialPlayed,
		_98GameStarted,
		_99GameEnded
	}

	public enum InitialLaunchFunnelParameter
	{
		Null,
		Upgrade,
		Interstitial,
	}

	/// <summary>
	/// Maps the funnel step index to the label sent as STEP. Indices 0 to 10 follow the declaration
	/// order of InitialLaunchFunnelSteps, so (int)_04FirstPlayFinished is 3 and maps to "04. First
	/// Play Finished".
	/// </summary>
	private readonly Dictionary<int, string> InitialLaunchFunnel_Steps_Dic = new Dictionary<int, string>()
	{
		{0, "01. App Launched"},
		{1, "02. Title Screen is Disaplyed"},
		{2, "03. Game Start Button Clicked"},
		{3, "04. First Play Finished"},
		{4, "04-2. Reward Ad Button Clicked"},
		{5, "04-3. Reward Ad Watching Completed"},
		{6, "05. Reward Claim Button Clicked"},
		{7, "06. First Upgrade Completed"},
		{8, "97. Interstitial Played"},
		{9, "98. Game Started"},
		{10, "99. Game Ended"},
	};

	/// <summary>
	/// Static, so per-session values survive across accesses and are readable by
	/// AppEventCommonParameters without an instance.
	/// </summary>
	public static AppEventTempBox m_TempBox = new AppEventTempBox();
	public static JandiConnectType m_JandiConnectType = JandiConnectType.None;

	/// <summary>
	/// Holds the time of the last funnel step. It starts at construction, so the first step is
	/// timed from when the manager was created.
	/// </summary>
	private System.DateTime timeLastStep;

	/// <summary>
	/// Labels of funnel steps already logged. The list is held only in memory on this instance.
	/// </summary>
	public List<string> pastStep;

	public AppEventManager()
	{
		timeLastStep = DateTime.Now;
		pastStep = new List<string>();
	}

	public void SendAppEventLevelStart()
	{
		var parameters = new Dictionary<string, object>();
		parameters["COIN"] = GameDataManager.coin;
		parameters["HIGH_DISTANCE"] = GameDataManager.highDistance;
		// No sum value is passed. The parameters object is non-null, so it still gets
		// VERSION_MOBILE_CLIENT.
		SendAppEvent("LEVEL_STARTED", null, parameters);
	}

	public void SendAppEvent(string appEventName, float? valueToSum = null,
		Dictionary<string, object> parameters = null)
	{
		// Events sent before Facebook initializes are dropped, and nothing is mirrored to the
		// webhook either.
		if (!FB.IsInitialized)
		{
			return;
		}

		// A null dictionary is forwarded as null, without the version key.
		if (parameters != null)
		{
			parameters["VERSION_MOBILE_CLIENT"] = GlobalSetting.ConfigData.AppContentVersion;
		}

		FB.LogAppEvent(appEventName, valueToSum, parameters);
		SendAppEventToJandi(appEventName, valueToSum, parameters);
	}


	/// <summary>
	/// Chooses a webhook address from m_JandiConnectType and returns early for None or an unlisted
	/// value. For the other types it posts the event with a Jandi v2 Accept header and a JSON body.
	/// </summary>
	private static void SendAppEventToJandi(string eventName, float? valueToSum = null, Dictionary<string, object> dicParam = null)
	{
		var jandiUrl = string.Empty;
		// -DEV_TYPE () QA팀 하드코딩 실행중
		if (SystemInfo.deviceModel == "samsung SM-G920S")
		{
			// Matching this device model forces QA mirroring. Because the field is static, the
			// switch stays on for all later events in the process.
			m_JandiConnectType = JandiConnectType.QATeam;
		}

		if (m_JandiConnectType == JandiConnectType.None) return;
		else if (m_JandiConnectType == JandiConnectType.AnalitycsTeam)
			jandiUrl = "https://wh.jandi.com/connect-api/webhook/YOUR_TEAM_ID/YOUR_ANALYTICS_WEBHOOK_TOKEN";
		else if (m_JandiConnectType == JandiConnectType.QATeam)
			jandiUrl = "https://wh.jandi.com/connect-api/webhook/YOUR_TEAM_ID/YOUR_QA_WEBHOOK_TOKEN";
		else if (m_JandiConnectType == JandiConnectType.UnityEditor)
			jandiUrl = "https://wh.jandi.com/connect-api/webhook/YOUR_TEAM_ID/YOUR_EDITOR_WEBHOOK_TOKEN";
		else
			return;

		var request = new HTTPRequest(new Uri(jandiUrl), BestHTTP.HTTPMethods.Post);

		request.AddHeader("Accept", "application/vnd.tosslab.jandi-v2+json");
		request.AddHeader("Content-Type", "application/json");

		var jandiApi = new JandiAppEvent();
		jandiApi.body = eventName;
		jandiApi.connectColor = "#FAC11B";
		jandiApi.connectInfo = new List<JandiConnectInfo>();
		// The first row always carries the sum value, or the text "null" when none was given.
		jandiApi.connectInfo.Add(new JandiConnectInfo("_vts", valueToSum.HasValue ? valueToSum.ToString() : "null"));
		if (dicParam != null)
		{
			foreach (var key in dicParam.Keys)
			{
				// Each parameter value is turned into a string with ToString before serialization.
				jandiApi.connectInfo.Add(new JandiConnectInfo(key, dicParam[key].ToString()));
			}
		}


		var jsonRequest = JsonWriter.Serialize(jandiApi);

		var data = Encoding.UTF8.GetBytes(jsonRequest.ToCharArray());

		request.RawData = data;

		// No callback is attached, so the response is never examined.
		request.Send();
	}

	public void SendAppEventPlayerSessionStart(int durationHour, SessionStartedAs sessionStartedAs)
	{
		// Resetting the counters first makes the new session's play and boost counts start from
		// zero.
		m_TempBox.InitSessionStart();
		AppEventCommonParam.ParamType[] param =
		{
			AppEventCommonParam.ParamType.PLATFORM, AppEventCommonParam.ParamType.PLAYER_ID,
			AppEventCommonParam.ParamType.TIME_STAMP_DAY, AppEventCommonParam.ParamType.TIME_STAMP_TIME_IN_A_DAY,
		};

		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		AppEventCommonParameters.SetCommonParamList(dicParam, param, null, 0);
		dicParam["PLAYER_HOURS_SINCE_LAST_SESSION_END"] = durationHour;
		// The enum name goes through GetLogTypeString, so First_Launch is sent as "First Launch".
		dicParam["SESSION_STARTED_AS"] = GetLogTypeString(sessionStartedAs.ToString());

		SendAppEvent("PLAYER_SESSION_START_M", null, dicParam);
	}

	/// <summary>
	/// Returns true once the step's label has been logged. An index missing from the table looks up
	/// the empty label instead.
	/// </summary>
	public bool CheckContainInitialFunnelStep(int stepIndex)
	{
		string stepName = string.Empty;
		if (InitialLaunchFunnel_Steps_Dic.ContainsKey(stepIndex))
		{
			stepName = InitialLaunchFunnel_Steps_Dic[stepIndex];
		}
		
		if (pastStep.Contains(stepName))
		{
			return true;
		}
		return false;
	}
	

	public void SendAppEventInitialLaunchFunnel(int stepIndex, InitialLaunchFunnelParameter param, int upgradeIndex = 0)
	{
		Dictionary<string, object> dicParam = new Dictionary<string, object>();

		//FirstSession 아니면 기록 안함
		if (!MonoSingleton<GameDataManager>.Instance.IsFirstAppInstall) return;
		if (!MonoSingleton<GameDataManager>.Instance.IsFirstSession) return;

		string stepName = string.Empty;
		if (InitialLaunchFunnel_Steps_Dic.ContainsKey(stepIndex))
		{
			stepName = InitialLaunchFunnel_Steps_Dic[stepIndex];
		}
		
		// Interstitial, game start and game end may repeat, so they skip the duplicate guard and
		// are never added to pastStep.
		if (stepName == "97. Interstitial Played" || stepName == "98. Game Started" || stepName == "99. Game Ended")
		{
		}
		else
		{
			// The label is added before sending, so a second call for the same step returns here
			// without logging.
			if (pastStep.Contains(stepName))
			{
				return;
			}
			pastStep.Add(stepName);
		}
		
		
		dicParam["STEP"] = stepName;

		switch (param)
		{
			case InitialLaunchFunnelParameter.Null:
				dicParam["PARAMETER"] = "N/A";
				break;
			case InitialLaunchFunnelParameter.Upgrade:
				// An upgradeIndex outside 0 to 2 leaves PARAMETER unset.
				if (upgradeIndex == 0)
				{
					dicParam["PARAMETER"] = "Booster";
				}
				else if (upgradeIndex == 1)
				{
					dicParam["PARAMETER"] = "Power";
				}
				else if (upgradeIndex == 2)
				{
					dicParam["PARAMETER"] = "Coin";
				}

				break;
			case InitialLaunchFunnelParameter.Interstitial:
				// Sends the interstitial counter from m_TempBox, which InitSessionStart resets.
				dicParam["PARAMETER"] = m_TempBox.interstitialShowCountForInitialFunnel;
				break;
		}

		float timeElapsedSinceLastStep;
		if (stepName == "81. No More Lives" || stepName == "90. Level Cleared" || stepName == "91. Level Failed")
		{
			dicParam["TIME_ELAPSED_SINCE_LAST_STEP_IN_SECONDS"] = 0;
			timeElapsedSinceLastStep = 0;
		}
		else
		{
			// Elapsed seconds since the previous funnel step, clamped at zero if the clock moved
			// back; the timer then restarts. With the previous step at 10:00:00.0 and now
			// 10:01:30.7, the dictionary gets (int)90.7 = 90 and the sum value is 90.7.
			var elapsedTime = Mathf.Max(0, (float)(System.DateTime.Now - timeLastStep).TotalSeconds);
			timeLastStep = System.DateTime.Now;

			dicParam["TIME_ELAPSED_SINCE_LAST_STEP_IN_SECONDS"] = (int)elapsedTime;
			timeElapsedSinceLastStep = Mathf.Max(0, elapsedTime);
		}


		AppEventCommonParameters.SetParam(dicParam, AppEventCommonParam.ParamType.PLATFORM);
		AppEventCommonParameters.SetParam(dicParam, AppEventCommonParam.ParamType.PLAYER_ID);
		AppEventCommonParameters.SetParam(dicParam, AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT);

		// The elapsed seconds become the event's sum value.
		SendAppEvent("INITIAL_LAUNCH_FUNNEL", timeElapsedSinceLastStep, dicParam);
	}

	public void SendAppEventGameStarted()
	{
		AppEventCommonParam.ParamType[] param =
		{
			AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT,
			AppEventCommonParam.ParamType.SESSION_COUNT_PLAY,
			AppEventCommonParam.ParamType.PLATFORM,
			AppEventCommonParam.ParamType.PLAYER_ID,
			AppEventCommonParam.ParamType.PLAYER_DAYS_SINCE_INSTALL,
			AppEventCommonParam.ParamType.PLAYER_COIN_BALANCE_BEFORE_EVENT,
			AppEventCommonParam.ParamType.UPGRADE_LEVEL_BOOSTER,
			AppEventCommonParam.ParamType.UPGRADE_LEVEL_POWER,
			AppEventCommonParam.ParamType.UPGRADE_LEVEL_COIN,
			AppEventCommonParam.ParamType.DID_PLAYER_EVER_WATCH_REWARD_AD,
		};

		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		// Snapshots balances, upgrade levels and counters at game start.
		AppEventCommonParameters.SetCommonParamList(dicParam, param, null, 0);

		SendAppEvent("GAME_STARTED", null, dicParam);
	}

	/// <summary>
	/// POWER_RANGE, ANGLE_RANGE, IS_AUTO_RELEASE and COUNT_BOOSTER_USED come from m_TempBox, so the
	/// game must set them before this call.
	/// </summary>
	public void SendAppEventGameEnded(int coinRewarded, bool did2X)
	{
		AppEventCommonParam.ParamType[] param =
		{
			AppEventCommonParam.ParamType.DISTANCE,
			AppEventCommonParam.ParamType.COUNT_COLLECTED_OBJECT,
			AppEventCommonParam.ParamType.COUNT_BOOSTER_USED,
			AppEventCommonParam.ParamType.BOOSTER_LEVEL,
			AppEventCommonParam.ParamType.POWER_RANGE,
			AppEventCommonParam.ParamType.ANGLE_RANGE,
			AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT,
			AppEventCommonParam.ParamType.SESSION_COUNT_PLAY,
			AppEventCommonParam.ParamType.PLAYER_ID,
			AppEventCommonParam.ParamType.PLATFORM,
			AppEventCommonParam.ParamType.PLAYER_DAYS_SINCE_INSTALL,
			AppEventCommonParam.ParamType.UPGRADE_LEVEL_BOOSTER,
			AppEventCommonParam.ParamType.UPGRADE_LEVEL_POWER,
			AppEventCommonParam.ParamType.UPGRADE_LEVEL_COIN,
			AppEventCommonParam.ParamType.IS_AUTO_RELEASE,
		};

		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		AppEventCommonParameters.SetCommonParamList(dicParam, param, null, 0);
		dicParam["COIN_REWARDED_ACTUALLY"] = coinRewarded;
		// This uses this class's GetYesOrNo, which gives the same output as
		// AppEventCommonParameters.GetYesOrNo.
		dicParam["DID_PLAYER_WATCH_2X_AD"] = GetYesOrNo(did2X);
        dicParam["EJECTION_USED_COUNT"] = GameDataManager.ejectionUsedCount;
		
		SendAppEvent("GAME_ENDED", null, dicParam);
	}

	/// <summary>
	/// Maps the ticket machine's info index to a label. 2 gives "TicketSale 50%" and 3 gives
	/// "TicketSale 1+1"; 1 and any other value give "Introduce".
	/// </summary>
	string GetSaleInfoType(int index)
	{
		string InfoType = "Introduce";
		switch (index)
		{
			case 1 :
				InfoType = "Introduce";
				break;
			case 2 :
				InfoType = "TicketSale 50%";
				break;
			case 3 :
				InfoType = "TicketSale 1+1";
				break;
		}
		return InfoType;
	}
	public void SendAppEventTicketMachineUsed()
	{
		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		AppEventCommonParameters.SetParam(dicParam, AppEventCommonParam.ParamType.PLATFORM);
		dicParam["MACHINE_USE_COUNT"] = TicketMachinePanel.machineUseCount;
		dicParam["MACHINE_TOTAL_USE_COUNT"] = GameDataManager.machineTotalUseCount;
		dicParam["INFO_TYPE"] = GetSaleInfoType(TicketMachinePanel.infoType);
		dicParam["TICKET_SALE_OPEN_COUNT"] = TicketMachinePanel.ticketSaleOpenCount;
		// The machine use count becomes the sum value through an implicit int to float conversion.
		SendAppEvent("TICKET_MACHINE_USED", TicketMachinePanel.machineUseCount, dicParam);
	}

	public void SendAppEventEjectionUsed(int ejectionUsedCount, string ejectionUsedBy)
	{
		Dictionary<string, object> dicParam = new Dictionary<string, object>();

		AppEventCommonParameters.SetParam(dicParam, AppEventCommonParam.ParamType.PLATFORM);
        dicParam["EJECTION_USED_COUNT"] = ejectionUsedCount;
		dicParam["EJECTION_USED_BY"] = ejectionUsedBy;
		
		SendAppEvent("EJECTION_USED", null, dicParam);
	}

	public void SendAppEventBoosterUsed(int boostLevel)
	{
		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		AppEventCommonParameters.SetParam(dicParam, AppEventCommonParam.ParamType.PLATFORM);
		AppEventCommonParameters.SetParam(dicParam, AppEventCommonParam.ParamType.PLAYER_ID);
		dicParam["BOOSTER_LEVEL"] = boostLevel;

		SendAppEvent("BOOSTER_USED", null, dicParam);
	}

	/// <summary>
	/// UpgradeIndexZero picks the label and is also the index into upgradeLevels and the price
	/// lookup. Indices other than 1 and 2 are labelled "Booster".
	/// </summary>
	public void SendAppEventUpgradeCompleted(int UpgradeIndexZero, CostType costType)
	{
		AppEventCommonParam.ParamType[] param =
		{
			AppEventCommonParam.ParamType.PLAYER_ID,
			AppEventCommonParam.ParamType.PLATFORM,
			AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT,
		};

		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		AppEventCommonParameters.SetCommonParamList(dicParam, param, null, 0);

		string upgradeType = "Booster";
		switch (UpgradeIndexZero)
		{
			case 0:
				upgradeType = "Booster";
				break;
			case 1:
				upgradeType = "Power";
				break;
			case 2:
				upgradeType = "Coin";
				break;
		}


		dicParam["UPGRADE_TYPE"] = upgradeType;
		// Reads the level as it is at call time. Whether this is really the pre-upgrade level
		// depends on calling before the level changes.
		dicParam["LEVEL_BEFORE_UPGRADE"] = GameDataManager.upgradeLevels[UpgradeIndexZero];
		dicParam["COST_TYPE"] = costType.ToString(); // 코인, 광고, 티켓
		dicParam["COST_IN_COIN"] = SpecDataManager.GetUpgradePrice(UpgradeIndexZero);

		SendAppEvent("UPGRADE_COMPLETED", null, dicParam);
	}

	public void SendAppEventGumChanged(int gumTypeBefore, int gumTypeNew)
	{
		AppEventCommonParam.ParamType[] param =
		{
			AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT,
			AppEventCommonParam.ParamType.SESSION_COUNT_PLAY,
			AppEventCommonParam.ParamType.PLATFORM,
			AppEventCommonParam.ParamType.PLAYER_ID,
			AppEventCommonParam.ParamType.PLAYER_DAYS_SINCE_INSTALL,
			AppEventCommonParam.ParamType.PLAYER_COIN_BALANCE_BEFORE_EVENT,
			AppEventCommonParam.ParamType.UPGRADE_LEVEL_BOOSTER,
			AppEventCommonParam.ParamType.UPGRADE_LEVEL_POWER,
			AppEventCommonParam.ParamType.UPGRADE_LEVEL_COIN,
			AppEventCommonParam.ParamType.DID_PLAYER_EVER_WATCH_REWARD_AD,
		};

		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		AppEventCommonParameters.SetCommonParamList(dicParam, param, null, 0);
		
		dicParam["GUM_TYPE_BEFORE"] = gumTypeBefore;
		dicParam["GUM_TYPE_NEW"] = gumTypeNew;

		SendAppEvent("GUM_CHANGED", null, dicParam);
	}

	public void SendAppEventTicketConsumed(int consumedTicket, AdRewardType adRewardType)
	{
		// Stored first so the AD_PLACEMENT entry below describes this consumption. The placement
		// also stays set for later events that read it.
		m_TempBox.adPlacement = adRewardType;


		AppEventCommonParam.ParamType[] param =
		{
			AppEventCommonParam.ParamType.PLAYER_ID,
			AppEventCommonParam.ParamType.PLATFORM,
			AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT,
			AppEventCommonParam.ParamType.PLAYER_DAYS_SINCE_INSTALL,
			AppEventCommonParam.ParamType.PLAYER_TICKET_BALANCE_BEFORE_EVENT,
			AppEventCommonParam.ParamType.PLAYER_DAYS_SINCE_INSTALL,
			AppEventCommonParam.ParamType.AD_PLACEMENT,
		};

		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		// PLAYER_DAYS_SINCE_INSTALL appears twice in the list, and the second write only rewrites
		// the same key.
		AppEventCommonParameters.SetCommonParamList(dicParam, param, null, 0);
		dicParam["HOW_MANY_TICKETS"] = consumedTicket;
		dicParam["MACHINE_TOTAL_USE_COUNT"] = GameDataManager.machineTotalUseCount;

		SendAppEvent("TICKET_CONSUMED", null, dicParam);
	}

	public void SendAppEventTicketEarned(int earnedTicket, string ticketEarnedBy)
	{
		AppEventCommonParam.ParamType[] param =
		{
			AppEventCommonParam.ParamType.PLAYER_ID,
			AppEventCommonParam.ParamType.PLATFORM,
			AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT,
			AppEventCommonParam.ParamType.PLAYER_TICKET_BALANCE_BEFORE_EVENT,
			AppEventCommonParam.ParamType.PLAYER_DAYS_SINCE_INSTALL,
		};

		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		AppEventCommonParameters.SetCommonParamList(dicParam, param, null, 0);
		dicParam["HOW_MANY_TICKETS"] = earnedTicket;
		dicParam["TICKET_EARNED_BY"] = ticketEarnedBy;
		dicParam["MACHINE_TOTAL_USE_COUNT"] = GameDataManager.machineTotalUseCount;

		// The number of tickets earned is the event's sum value.
		float valueToSum = earnedTicket; // 티켓 획득 개수가 이벤트 밸류

		SendAppEvent("TICKET_EARNED", valueToSum, dicParam);
	}

	public void SendAppEventAdRewardWatchingCompleted()
	{
		AppEventCommonParam.ParamType[] param =
		{
			AppEventCommonParam.ParamType.PLAYER_ID,
			AppEventCommonParam.ParamType.PLATFORM,
			AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT,
			AppEventCommonParam.ParamType.SESSION_COUNT_PLAY,
			AppEventCommonParam.ParamType.PLAYER_DAYS_SINCE_INSTALL,
			AppEventCommonParam.ParamType.PLAYER_COIN_BALANCE_BEFORE_EVENT,
			AppEventCommonParam.ParamType.AD_PLACEMENT,
		};

		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		// AD_PLACEMENT reflects whatever m_TempBox.adPlacement holds, so the caller sets it before
		// this event.
		AppEventCommonParameters.SetCommonParamList(dicParam, param, null, 0);

		SendAppEvent("AD_REWARD_WATCHING_COMPLETED", null, dicParam);
	}

	public void SendAppEventInterstitialWatchingStarted()
	{
		AppEventCommonParam.ParamType[] param =
		{
			AppEventCommonParam.ParamType.PLAYER_ID,
			AppEventCommonParam.ParamType.PLATFORM,
			AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT,
			AppEventCommonParam.ParamType.SESSION_COUNT_PLAY,
			AppEventCommonParam.ParamType.PLAYER_DAYS_SINCE_INSTALL,
			AppEventCommonParam.ParamType.PLAYER_COIN_BALANCE_BEFORE_EVENT,
			AppEventCommonParam.ParamType.DID_PLAYER_EVER_WATCH_REWARD_AD,
		};

		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		AppEventCommonParameters.SetCommonParamList(dicParam, param, null, 0);

		SendAppEvent("AD_INTERSTITIAL_WATCHING_STARTED", null, dicParam);
	}

	public void SendAppEventInterstitialWatchingCompleted()
	{
		AppEventCommonParam.ParamType[] param =
		{
			AppEventCommonParam.ParamType.PLAYER_ID,
			AppEventCommonParam.ParamType.PLATFORM,
			AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT,
			AppEventCommonParam.ParamType.SESSION_COUNT_PLAY,
			AppEventCommonParam.ParamType.PLAYER_DAYS_SINCE_INSTALL,
			AppEventCommonParam.ParamType.PLAYER_COIN_BALANCE_BEFORE_EVENT,
			AppEventCommonParam.ParamType.DID_PLAYER_EVER_WATCH_REWARD_AD,
		};

		Dictionary<string, object> dicParam = new Dictionary<string, object>();


		AppEventCommonParameters.SetCommonParamList(dicParam, param, null, 0);

		SendAppEvent("AD_INTERSTITIAL_WATCHING_COMPLETED", null, dicParam);
	}

	//파라미터 이름으로 바꿔주는 기능! 가독성 향상을 위해서 쓰임
	private string GetLogTypeString(string enumString)
	{
		// Underscores become spaces, then the spaced letters x, y and z become ":", "-" and "+".
		// For example "A_x_B" becomes "A:B" and "Ticket_y_Sale" becomes "Ticket-Sale". The exact
		// string "NULL" gives "N/A".
		if (string.Compare(enumString, "NULL") == 0) return "N/A";
		string str = enumString.Replace('_', ' ');
		str = str.Replace(" x ", ":");
		str = str.Replace(" y ", "-");
		return str.Replace(" z ", "+");
	}

	/// <summary>
	/// Turns a flag into the "YES"/"NO" strings used for event parameters.
	/// </summary>
	public static string GetYesOrNo(bool value)
	{
		if (value == true)
		{
			return "YES";
		}
		else
		{
			return "NO";
		}
	}
}
