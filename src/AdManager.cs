using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Drives the ad network: rewarded ads pay the reward of their AdRewardType when watched to the
/// end (a skipped or failed ad pays nothing), interstitials show every few plays, and banners
/// follow the table's switches.
/// </summary>
public class AdManager : MonoSingleton<AdManager>
{
    public static bool isRewardAdShowing = false;
    public static bool isInterstitialAdShowing = false;

    /// <summary>
    /// The upgrade slot and the gum that asked for the ad; set by the caller before ShowRewardAVIAd.
    /// </summary>
    public static int tempZeroBasedUpgradeIndex = 0;
    public static int tempGumIndex = 0;

    // An interstitial shows once this many plays have passed since the last one.
    public int playCountForInterstitial = 3;

    void Start()
    {
        if (DataManager.Instance.DBDatas.header.EnableBanner == 1)
        {
            AdNetwork.Ads.ShowBanner();
        }
    }

    public bool IsEnableFullAVIBanner()
    {
        return DataManager.Instance.DBDatas.header.EnableRewardAd == 1 && AdNetwork.Ads.IsRewardedReady;
    }

    public void HideBanner()
    {
        if (DataManager.Instance.DBDatas.header.EnableBanner == 1)
        {
            AdNetwork.Ads.HideBanner();
        }
    }

    public void ShowRewardAVIAd(AdRewardType type, Action onDone = null)
    {
        isRewardAdShowing = true;

        AdNetwork.Ads.ShowRewarded(type.ToString(), result =>
        {
            isRewardAdShowing = false;

            // Game time was stopped for the ejection ad, and it runs again however the ad ended.
            if (type == AdRewardType.EmergencyEjection)
            {
                Time.timeScale = 1f;
            }

            if (result != AdNetwork.AdResult.Watched)
            {
                Debug.Log("Reward ad not watched / " + type + " / " + result);
                return;
            }

            ObscuredPrefs.SetBool("DID_PLAYER_EVER_WATCH_REWARD_AD", true);
            AppEventManager.m_TempBox.adPlacement = type;
            AppEventManager.Instance.SendAppEventAdRewardWatchingCompleted();

            AppEventManager.Instance.SendAppEventInitialLaunchFunnel((int)AppEventManager.InitialLaunchFunnelSteps._04_3RewardAdWatchingCompleted, AppEventManager.InitialLaunchFunnelParameter.Null);

            GiveReward(type);

            if (onDone != null)
            {
                onDone();
            }
        });
    }

    private void GiveReward(AdRewardType type)
    {
        switch (type)
        {
            case AdRewardType.Upgrade:
                SpecDataManager.UpgradeThroughAd(tempZeroBasedUpgradeIndex);
                GameDataManager.upgradeAdIndex = -1;
                GameDataManager.playCountAfterAd = 0;
                UIManager.Instance.RefreshUpgradeButtons();
                break;
            case AdRewardType.GameDoubleCoin:
                OnRewardGameDoubleCoin();
                break;
            case AdRewardType.TimeDoubleCoin:
                OnRewardDoubleCoin();
                break;
            case AdRewardType.BoostStep2:
                OnRewardBoostStep2();
                break;
            case AdRewardType.EmergencyEjection:
                GamePlayManager.Instance.ActEmergencyEjection("AD");
                break;
            case AdRewardType.TicketMachine:
                UIManager.Instance.ticketMachinePanel.GetComponent<TicketMachinePanel>().Spin();
                break;
            case AdRewardType.GumShop:
                OnRewardGumShop();
                break;
        }
    }

    /// <summary>
    /// Pays the game reward twice through the jackpot effect. The popup's DoAfterAd only closes it,
    /// so this is the one payment for the doubled round.
    /// </summary>
    public void OnRewardGameDoubleCoin()
    {
        int doubledCoin = PopupGameReward.rewardCoin * 2;
        GameDataManager.isAfterGameReward = true;
        EffectManager.Instance.SpawnAllCoinEffs(doubledCoin, true);
        AppEventManager.Instance.SendAppEventGameEnded(doubledCoin, true);
    }

    /// <summary>
    /// Doubles the reward of the open time-away or lucky-box popup; its Get then pays the doubled
    /// amount.
    /// </summary>
    public void OnRewardDoubleCoin()
    {
        GameObject popup = UIManager.Instance.currentPopup;
        if (popup == null)
        {
            return;
        }

        if (popup.GetComponent<PopupReward>() != null)
        {
            PopupReward.rewardCoin *= 2;
        }
        else if (popup.GetComponent<PopupLuckyBoxReward>() != null)
        {
            PopupLuckyBoxReward.rewardCoin *= 2;
        }
    }

    /// <summary>
    /// The next flight starts at boost step 2, shown by the aura.
    /// </summary>
    public void OnRewardBoostStep2()
    {
        GameDataManager.startBoostStep = 2;
        GamePlayManager.Instance.InitAura();
    }

    /// <summary>
    /// One watched ad off the gum's count; at zero the gum is owned.
    /// </summary>
    public void OnRewardGumShop()
    {
        GameDataManager.gumAdRemainCountArr[tempGumIndex]--;
        if (GameDataManager.gumAdRemainCountArr[tempGumIndex] == 0)
        {
            GameDataManager.gumPossessArr[tempGumIndex] = 1;
        }

        UIManager.Instance.gumPanel.GetComponent<GumPanel>().RefreshGumItems();
    }

    /// <summary>
    /// Called when the game reward is collected: shows an interstitial once enough plays have
    /// passed since the last one.
    /// </summary>
    public void CheckAndShowInterstitialAd()
    {
        if (DataManager.Instance.DBDatas.header.EnableInterstitial != 1)
        {
            return;
        }

        if (GameDataManager.playCountAfterInterstitialAd < playCountForInterstitial || AdNetwork.Ads.IsInterstitialReady == false)
        {
            return;
        }

        isInterstitialAdShowing = true;
        AppEventManager.Instance.SendAppEventInterstitialWatchingStarted();

        AdNetwork.Ads.ShowInterstitial("Interstitial", result =>
        {
            isInterstitialAdShowing = false;

            if (result == AdNetwork.AdResult.Failed)
            {
                return;
            }

            GameDataManager.playCountAfterInterstitialAd = 0;
            AppEventManager.Instance.SendAppEventInterstitialWatchingCompleted();

            AppEventManager.m_TempBox.interstitialShowCountForInitialFunnel++;
            AppEventManager.Instance.SendAppEventInitialLaunchFunnel((int)AppEventManager.InitialLaunchFunnelSteps._97InterstitialPlayed, AppEventManager.InitialLaunchFunnelParameter.Interstitial);
        });
    }
}
