/*
 * Builds the shared analytics parameters that AppEventManager attaches to its events.
 * SetCommonParamList walks a list of ParamType values and calls SetParam once for each. SetParam
 * writes one entry keyed by the enum member's name, reading game state from GameDataManager,
 * per-session values from AppEventManager.m_TempBox, protected prefs and device info. Callers
 * create an empty dictionary, fill it here, add their own keys and then send it.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class AppEventCommonParameters
{
	//Global param
	public static string adNetworkName = string.Empty; //어드로 아파 계산용
	public static string adCampaignName = string.Empty; //어드로 아파 계산용

	/// <summary>
	/// A null paramList leaves dicParam unchanged. Entries are written in list order, so a type
	/// listed twice simply rewrites the same key.
	/// </summary>
	public static void SetCommonParamList(Dictionary<string, object> dicParam, AppEventCommonParam.ParamType[] paramList,
		AppEventCommonParam.ParamTypeIncGID[] paramGidList, int gid)
	{
		if (paramList != null)
		{
			for (var i = 0; i < paramList.Length; i++)
			{
				SetParam(dicParam, paramList[i]);
			}
		}
	}

	public static void SetParam(Dictionary<string, object> dicParam, AppEventCommonParam.ParamType paramType)
	{
		// The key is the enum member's name, so PLATFORM is stored under "PLATFORM". Assigning
		// through the indexer replaces an existing entry instead of throwing on a duplicate key.
		var key = paramType.ToString();

		switch (paramType)
		{
			case AppEventCommonParam.ParamType.TIME_STAMP_DAY:
				// "ddd" gives the abbreviated day name in the current culture, upper-cased; under
				// an English culture a Monday becomes "MON".
				dicParam[key] = DateTime.Today.ToString("ddd").ToUpper();
				break;

			case AppEventCommonParam.ParamType.TIME_STAMP_TIME_IN_A_DAY:
				// Rounds the minutes down to a half-hour bucket. At 14:47, 47 / 30 = 1 and 1 * 30
				// = 30, giving "14:30"; at 09:12 the result is "09:00".
				dicParam[key] = string.Format("{0:00}:{1:00}", DateTime.Now.TimeOfDay.Hours, (DateTime.Now.TimeOfDay.Minutes / 30) * 30);
				break;

			case AppEventCommonParam.ParamType.PLATFORM:
				dicParam[key] = GetPlatformName();
				break;

			case AppEventCommonParam.ParamType.PLAYER_ID:
				dicParam[key] = SystemInfo.deviceUniqueIdentifier;
				break;

			case AppEventCommonParam.ParamType.PLAYER_DAYS_SINCE_INSTALL:
				// This is -1 when no creation stamp is stored, so the key is always present.
				dicParam[key] = GetDurationAfterAccountCreated();
				break;

			case AppEventCommonParam.ParamType.UPGRADE_LEVEL_BOOSTER:
				// Index 0 is booster, 1 is power and 2 is coin. This is the same order
				// AppEventManager uses for its upgrade labels.
				dicParam[key] = GameDataManager.upgradeLevels[0];
				break;

			case AppEventCommonParam.ParamType.UPGRADE_LEVEL_POWER:
				dicParam[key] = GameDataManager.upgradeLevels[1];
				break;

			case AppEventCommonParam.ParamType.UPGRADE_LEVEL_COIN:
				dicParam[key] = GameDataManager.upgradeLevels[2];
				break;

			case AppEventCommonParam.ParamType.DISTANCE:
				dicParam[key] = GameDataManager.distance;
				break;

			case AppEventCommonParam.ParamType.PLAYER_TOTAL_PLAY_COUNT:
				dicParam[key] = GameDataManager.totalPlayCount;
				break;

			case AppEventCommonParam.ParamType.SESSION_COUNT_PLAY:
				dicParam[key] = AppEventManager.m_TempBox.sessionGamePlayCount;
				break;

			case AppEventCommonParam.ParamType.DID_PLAYER_EVER_WATCH_REWARD_AD:
				// Reported as the strings "YES" or "NO", and "NO" when the flag was never saved.
				dicParam[key] = ObscuredPrefs.GetBool("DID_PLAYER_EVER_WATCH_REWARD_AD", false) ? "YES" : "NO";
				break;

			case AppEventCommonParam.ParamType.COUNT_COLLECTED_OBJECT:
				dicParam[key] = GameDataManager.debugCatchedBirdCount;
				break;

			case AppEventCommonParam.ParamType.COUNT_BOOSTER_USED:
				dicParam[key] = AppEventManager.m_TempBox.countBoostUsed;
				break;


			case AppEventCommonParam.ParamType.BOOSTER_LEVEL:
				dicParam[key] = GameUtils.GetBoostStep();
				break;

			case AppEventCommonParam.ParamType.POWER_RANGE:
				// The range enum is sent by name, for example "High".
				dicParam[key] = AppEventManager.m_TempBox.powerRange.ToString();
				break;

			case AppEventCommonParam.ParamType.ANGLE_RANGE:
				dicParam[key] = AppEventManager.m_TempBox.angleRange.ToString();
				break;

            case AppEventCommonParam.ParamType.IS_AUTO_RELEASE:
                dicParam[key] = AppEventManager.GetYesOrNo(AppEventManager.m_TempBox.isAutoRelease);
                break;

            case AppEventCommonParam.ParamType.IS_HIGH_SCORE:
				dicParam[key] = AppEventManager.GetYesOrNo(AppEventManager.m_TempBox.isHighScore);
				break;

			case AppEventCommonParam.ParamType.AD_PLACEMENT:
				// Only the six placements below get a label. Any other placement leaves the
				// AD_PLACEMENT key unset.
				switch (AppEventManager.m_TempBox.adPlacement)
				{
					case AdRewardType.GameDoubleCoin:
						dicParam[key] = "Double Coin - Game Result";
						break;

					case AdRewardType.TimeDoubleCoin:
						dicParam[key] = "Double Coin - Offline Reward";
						break;

					case AdRewardType.Upgrade:
						dicParam[key] = "Free Upgrade";
						break;

					case AdRewardType.GumShop:
						dicParam[key] = "Gum Shop";
						break;

					case AdRewardType.BoostStep2:
						dicParam[key] = "Booster Step2";
						break;
						
					case AdRewardType.EmergencyEjection:
						dicParam[key] = "Emergency Ejection";
						break;
				}
				break;

			case AppEventCommonParam.ParamType.PLAYER_COIN_BALANCE_BEFORE_EVENT:
				dicParam[key] = GameDataManager.coin;
				break;

			case AppEventCommonParam.ParamType.PLAYER_TICKET_BALANCE_BEFORE_EVENT:
				dicParam[key] = GameDataManager.ticket;
				break;
		}
	}

	private static string GetPlatformName()
	{
		// Maps the configured store to a platform label. A store not listed here gives "N/A".
		if (GlobalSetting.storeMarket == StoreMarket.AmazonStore) return "Mobile Amazon";
		else if(GlobalSetting.storeMarket == StoreMarket.GooglePlay) return "Mobile Android";
		else if (GlobalSetting.storeMarket == StoreMarket.OneStore) return "Mobile OneStore";
		else if (GlobalSetting.storeMarket == StoreMarket.AppStore) return "Mobile iOS";
		else return "N/A";
	}

    /// <summary>
    /// Reads the account creation time "WDate" as Unix seconds. It returns -1 when the value is
    /// zero or negative, 0 when the time falls on today's date or in the future, and otherwise the
    /// whole days elapsed plus one. For a creation time 3.5 days ago, (int)3.5 + 1 = 4. For 23:00
    /// yesterday at 08:00 now, 0.375 days becomes 0 + 1 = 1.
    /// </summary>
    public static int GetDurationAfterAccountCreated()
    {
        int createdDateUnixTimeStamp = ObscuredPrefs.GetInt("WDate", 0);
        if (createdDateUnixTimeStamp > 0)
        {
            DateTime appSessionCreatedDate = GameUtils.UnixTimeStampToDateTime(createdDateUnixTimeStamp).ToLocalTime();
            DateTime now = DateTime.Now;
            // Comparing calendar dates in local time makes any time earlier today count as day 0,
            // even when hours have passed.
            if ((appSessionCreatedDate >= now) || ((appSessionCreatedDate.Year == now.Year) && (appSessionCreatedDate.Month == now.Month) && (appSessionCreatedDate.Day == now.Day)))
            {
                return 0;
            }
            // Mathf.Max keeps the result from going below zero.
            return Mathf.Max(0, (int)(DateTime.Now - appSessionCreatedDate).TotalDays + 1);
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Gives the same results as AppEventManager.GetYesOrNo.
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
