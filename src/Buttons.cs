/*
 * Click handlers that forward UI presses to singleton managers. The three upgrade buttons differ
 * only in their slot index and click voice. Each reads its pay type from
 * UIManager.currentUpgradePayType at that index, then does one of three things: spends coins,
 * spends one ticket, or stores the index in AdManager.tempZeroBasedUpgradeIndex and requests a
 * rewarded ad. The emergency ejection button keeps a static enabled flag that drives its three
 * visual states and the siren loop. The two sound toggles are mirror images and both write
 * GameDataManager.isSoundOn. The remaining handlers open panels or popups, start play, quit, or
 * change debug values.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinBonusButton : ButtonBase
{
	public UnityEngine.UI.Text levelText;
	public UnityEngine.UI.Text priceText;

	/// <summary>
	/// Slot 2 is used both as the index into currentUpgradePayType and as the upgrade index passed
	/// to SpecDataManager and AdManager.
	/// </summary>
	private int zerobasedIndex = 2;

	public override void PlayClickSound()
	{
		MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.vox_oops);
	}

	/// <summary>
	/// Coin and AdDisconnected both take the coin path; any other pay type tries a ticket first and
	/// falls back to a rewarded ad.
	/// </summary>
	public void OnClick()
	{
		Debug.Log("PowerButton");
		if(UIManager.currentUpgradePayType[this.zerobasedIndex] == UpgradePayType.Coin ||
			UIManager.currentUpgradePayType[this.zerobasedIndex] ==  UpgradePayType.AdDisconnected)
		{
			// If the coin check fails the click does nothing: no effect, no upgrade and no button
			// refresh.
			if(SpecDataManager.CheckCoinBalance(this.zerobasedIndex))
			{
				MonoSingleton<EffectManager>.Instance.SpawnCoinUseEff(this.transform.position, CoinUseEffectType.CoinEffect);
				SpecDataManager.Upgrade(this.zerobasedIndex);
				MonoSingleton<UIManager>.Instance.RefreshUpgradeButtons();
			}
		}
		else
		{
			// Unlike PowerButton and ScaleButton, this branch goes straight to the ticket check
			// without calling CheckAndShowTicketPackagePopup.
			if (SpecDataManager.CheckTicketBalance())
			{
				MonoSingleton<AppEventManager>.Instance.SendAppEventTicketConsumed(1, AdRewardType.Upgrade);
				// Paying with a ticket sets upgradeAdIndex to -1 and playCountAfterAd to 0 before
				// the upgrade is applied.
				GameDataManager.upgradeAdIndex = -1;
				GameDataManager.playCountAfterAd = 0;
				MonoSingleton<EffectManager>.Instance.SpawnCoinUseEff(this.transform.position, CoinUseEffectType.TicketEffect);
				SpecDataManager.UpgradeThroughTicket(this.zerobasedIndex);
				MonoSingleton<UIManager>.Instance.RefreshUpgradeButtons();
			}
			else
			{
				Debug.Log("AD PROCCESS HERE !!!");
				// No upgrade happens on this path; the slot index is left in a static on AdManager
				// before the ad is requested.
				AdManager.tempZeroBasedUpgradeIndex = this.zerobasedIndex;
				MonoSingleton<AdManager>.Instance.ShowRewardAVIAd(AdRewardType.Upgrade);
			}
		}
	}
}

/// <summary>
/// Shows exactly one of three child objects (On, Pressed or Off) plus either a siren idle or siren
/// playing object, all driven by the static isButtonEnable flag.
/// </summary>
public class EmergencyEjectionButton : ButtonBase, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler
{
    public GameObject objOn;
    public GameObject objPressed;
    public GameObject objOff;

    public GameObject sirenIdleObj;
    public GameObject sirenPlayObj;

    /// <summary>
    /// Because the flag is static, all instances share it and it keeps its value between Start
    /// calls. While it is false, OnClick returns at once and the pointer handlers only show Off.
    /// </summary>
    public static bool isButtonEnable = false;
    
    public Image lowBatteryIcon;
    public Image lowBatteryButtonIcon;
    
    public void ShowLowBattery()
    {
        lowBatteryIcon.gameObject.SetActive(true);
        lowBatteryButtonIcon.gameObject.SetActive(true);
    }

    public void HideLowBattery()
    {
        lowBatteryIcon.gameObject.SetActive(false);
        lowBatteryButtonIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Enabling shows On, starts the siren loop and hides the low-battery icons. Disabling shows
    /// Off and stops the loop, and shows the icons only when batteryCount is 0 or less.
    /// </summary>
    public void SetButtonEnable(bool enable)
    {
        isButtonEnable = enable;
        if (isButtonEnable == true)
        {
            SetButtonState(ButtonState.On);
            sirenIdleObj.SetActive(false);
            sirenPlayObj.SetActive(true);
            MonoSingleton<SoundManager>.Instance.PlayLoopSound(SoundType.sfx_siren_loop);

            HideLowBattery();
        }
        else
        {
            SetButtonState(ButtonState.Off);
            sirenIdleObj.SetActive(true);
            sirenPlayObj.SetActive(false);
            MonoSingleton<SoundManager>.Instance.StopLoopSound();
            if (GameDataManager.batteryCount > 0)
            {
                HideLowBattery();
            }
            else
            {
                ShowLowBattery();
            }
        }
    }

    /// <summary>
    /// The button always starts with Off visuals, even if isButtonEnable is still true from
    /// earlier.
    /// </summary>
    public void Start()
    {
        base.Start();

        SetButtonState(ButtonState.Off);
    }

    /// <summary>
    /// All three objects are hidden first so that at most one ends up active; a state other than
    /// On, Pressed or Off leaves all three hidden.
    /// </summary>
    public void SetButtonState(ButtonState state)
    {
        objOn.SetActive(false);
        objPressed.SetActive(false);
        objOff.SetActive(false);

        switch (state)
        {
            case ButtonState.On:
                objOn.SetActive(true);
                break;
            case ButtonState.Pressed:
                objPressed.SetActive(true);
                break;
            case ButtonState.Off:
                objOff.SetActive(true);
                break;
        }
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData data)
    {
        Debug.Log("OnPointerDown");
        if (isButtonEnable)
        {
            SetButtonState(ButtonState.Pressed);
        }
    }

    /// <summary>
    /// On release the button returns to On or Off according to the flag, which replaces the Pressed
    /// look set on pointer down.
    /// </summary>
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData data)
    {
        Debug.Log("OnPointerUp");
        if (isButtonEnable)
        {
            SetButtonState(ButtonState.On);
        }
        else
        {
            SetButtonState(ButtonState.Off);
        }
    }

    public void OnClick()
    {
        Debug.Log("EmergencyEjectionButton");
        if(!isButtonEnable)
        {
            return;
        }

        // With a ticket, ejection happens at once with the source label "Ticket". Otherwise
        // Time.timeScale is set to 0, pausing scaled time, and a rewarded ad is requested; nothing
        // here sets timeScale back.
        if (SpecDataManager.CheckTicketBalance())
        {
            MonoSingleton<AppEventManager>.Instance.SendAppEventTicketConsumed(1, AdRewardType.EmergencyEjection);
            MonoSingleton<EffectManager>.Instance.SpawnCoinUseEff(this.transform.position, CoinUseEffectType.TicketEffect);
            SpecDataManager.UseTicket();
            MonoSingleton<GamePlayManager>.Instance.ActEmergencyEjection("Ticket");
        }
        else
        {
            Time.timeScale = 0f;
            MonoSingleton<AdManager>.Instance.ShowRewardAVIAd(AdRewardType.EmergencyEjection);
        }
    }
}

public class GumButton : ButtonBase
{
    public void OnClick()
    {
        MonoSingleton<UIManager>.Instance.TurnOnGumPanel();
    }
}

public class GumPanelBackButton : ButtonBase
{
    public void OnClick()
    {
        MonoSingleton<UIManager>.Instance.TurnOffGumPanel();
    }
}

public class InfoButton : ButtonBase
{
    public void OnClick()
    {
        MonoSingleton<UIManager>.Instance.TurnOnPopup(PopupType.Info);
    }
}

public class LuckyBoxButton : ButtonBase
{
	public UnityEngine.UI.Text remainTimeText;
	public void OnClick()
	{
		MonoSingleton<UIManager>.Instance.TurnOnPopup(PopupType.LuckyBox);
	}

	/// <summary>
	/// The label is refreshed every frame from TimeManager. A positive remaining value is formatted
	/// by GameUtils.GetTimeFormat; zero or less shows the localized open text.
	/// </summary>
	private void Update()
	{
		int remainTime = MonoSingleton<TimeManager>.Instance.GetLuckyBoxRemainTime();
		if(remainTime > 0)
		{
			remainTimeText.text = GameUtils.GetTimeFormat(remainTime);
		}
		else
		{
			remainTimeText.text = LocalizationText.GetText("LUCKY_BOX_OPEN_BUTTON");
		}
	}
}

public class PowerButton : ButtonBase
{
    //text and cost
    public UnityEngine.UI.Text levelText;
    public UnityEngine.UI.Text priceText;

    /// <summary>
    /// Slot 1 in the shared upgrade pay-type array and in the upgrade calls.
    /// </summary>
    private int zerobasedIndex = 1;

    public override void PlayClickSound()
    {
        MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.vox_swagg);
    }

    public void OnClick()
    {
        Debug.Log("SpeedButton");
        if(UIManager.currentUpgradePayType[this.zerobasedIndex] == UpgradePayType.Coin ||
            UIManager.currentUpgradePayType[this.zerobasedIndex] ==  UpgradePayType.AdDisconnected)
        {
            if(SpecDataManager.CheckCoinBalance(this.zerobasedIndex))
            {
                MonoSingleton<EffectManager>.Instance.SpawnCoinUseEff(this.transform.position, CoinUseEffectType.CoinEffect);
                SpecDataManager.Upgrade(this.zerobasedIndex);
                MonoSingleton<UIManager>.Instance.RefreshUpgradeButtons();
            }
        }
        else
        {
            // If UIManager shows the ticket package popup, the click ends there: no ticket is
            // spent and no ad is requested.
            if (MonoSingleton<UIManager>.Instance.CheckAndShowTicketPackagePopup())
            {
                return;
            }

            if (SpecDataManager.CheckTicketBalance())
            {
                MonoSingleton<AppEventManager>.Instance.SendAppEventTicketConsumed(1, AdRewardType.Upgrade);
                GameDataManager.upgradeAdIndex = -1;
                GameDataManager.playCountAfterAd = 0;
                MonoSingleton<EffectManager>.Instance.SpawnCoinUseEff(this.transform.position, CoinUseEffectType.TicketEffect);
                SpecDataManager.UpgradeThroughTicket(this.zerobasedIndex);
                MonoSingleton<UIManager>.Instance.RefreshUpgradeButtons();
            }
            else
            {
                AdManager.tempZeroBasedUpgradeIndex = this.zerobasedIndex;
                MonoSingleton<AdManager>.Instance.ShowRewardAVIAd(AdRewardType.Upgrade);
            }
        }
    }
}

public class RankingButton : ButtonBase
{
    
    public void OnClick()
    {
        Debug.Log(">>> RankingButton ");
        // Ignored while the game panel is active; otherwise the leaderboard display is handed to
        // GameServiceManager.
        if(UIManager.currentPanelState == PanelState.Game)
        {
            return;
        }

        GameServiceManager.Login_Report_Show(LEADERBOARD_SHOW_TYPE.SPECIFIC);
    }
}

public class ResetButton : ButtonBase
{
    public void OnClick()
    {
        Debug.Log("ResetButton");
        MonoSingleton<GamePlayManager>.Instance.StartGamePlay();
    }
}

public class ScaleButton : ButtonBase
{
	/// <summary>
	/// This field is never assigned in the code shown, so it keeps its default of 0 and the button
	/// acts on upgrade slot 0.
	/// </summary>
	private int zerobasedIndex;

	//text and cost
	public UnityEngine.UI.Text levelText;
	public UnityEngine.UI.Text priceText;
	public override void PlayClickSound()
	{
		MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.vox_wow);
	}

    public void OnClick()
    {
        Debug.Log("ScaleButton");
		if(UIManager.currentUpgradePayType[this.zerobasedIndex] == UpgradePayType.Coin ||
			UIManager.currentUpgradePayType[this.zerobasedIndex] ==  UpgradePayType.AdDisconnected)
		{
			if(SpecDataManager.CheckCoinBalance(this.zerobasedIndex))
			{
				MonoSingleton<EffectManager>.Instance.SpawnCoinUseEff(this.transform.position, CoinUseEffectType.CoinEffect);
				SpecDataManager.Upgrade(this.zerobasedIndex);
				MonoSingleton<UIManager>.Instance.RefreshUpgradeButtons();
			}
		}
		else
		{
			if (MonoSingleton<UIManager>.Instance.CheckAndShowTicketPackagePopup())
			{
				return;
			}
			
			if (SpecDataManager.CheckTicketBalance())
            {
                MonoSingleton<AppEventManager>.Instance.SendAppEventTicketConsumed(1, AdRewardType.Upgrade);
				GameDataManager.upgradeAdIndex = -1;
				GameDataManager.playCountAfterAd = 0;
				MonoSingleton<EffectManager>.Instance.SpawnCoinUseEff(this.transform.position, CoinUseEffectType.TicketEffect);
				SpecDataManager.UpgradeThroughTicket(this.zerobasedIndex);
				MonoSingleton<UIManager>.Instance.RefreshUpgradeButtons();
			}
			else
			{
				AdManager.tempZeroBasedUpgradeIndex = this.zerobasedIndex;
				MonoSingleton<AdManager>.Instance.ShowRewardAVIAd(AdRewardType.Upgrade);
			}
		}
	}
}

public class SettingBackButton : ButtonBase
{
    public void OnClick()
    {
        MonoSingleton<UIManager>.Instance.TurnOffSettingPanel();
    }
}

public class SettingButton : ButtonBase
{
    public void OnClick()
    {
        MonoSingleton<UIManager>.Instance.TurnOnSettingPanel();
    }
}

public class SettingCreditButton : ButtonBase
{
    public void OnClick()
    {
        MonoSingleton<UIManager>.Instance.TurnOnPopup(PopupType.Credit);
    }
}

public class SettingExitButton : ButtonBase
{
    public void OnClick()
    {
        Application.Quit();
    }
}

public class SettingRatingButton : ButtonBase
{
	string rateStoreUrl = "https://play.google.com/store/apps/details?id=com.dorteria.smash.shoot.fly.gumfly";

	public void OnClick()
	{
		// RATING_SHOWN is written before the store page opens, so it is set whether or not the
		// user actually leaves a rating.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("RATING_SHOWN", true);
		Application.OpenURL(rateStoreUrl);
    }
}

public class ShopButton : ButtonBase
{
	public void OnClick()
	{
		Debug.Log(">>> ShopButton ");
		// Same guard as RankingButton: the shop cannot be opened during play.
		if(UIManager.currentPanelState == PanelState.Game)
        {
            return;
        }
        MonoSingleton<UIManager>.Instance.TurnOnShopPanel();
    }
}

public class ShopPanelBackButton : ButtonBase
{
    public void OnClick()
    {
        MonoSingleton<UIManager>.Instance.TurnOffShopPanel();
    }
}

/// <summary>
/// Inverted partner of SoundToggleOn: when this toggle is checked, sound is off.
/// </summary>
public class SoundToggleOff : ButtonBase
{
    UnityEngine.UI.Toggle toggle;

    void Awake()
    {
        toggle = this.GetComponent<UnityEngine.UI.Toggle>();
        // The listener reads the captured toggle instead of its isOn argument; both hold the same
        // new value.
        toggle.onValueChanged.AddListener(
            delegate (bool isOn)
            {
                ToggleValueChanged(toggle);
            });
        Debug.Log("!!! SoundToggleOff / " + toggle.isOn);
    }

    /// <summary>
    /// Setting toggle.isOn to a value different from the current one fires onValueChanged, so
    /// ToggleValueChanged runs and writes back the same isSoundOn. RefreshBgmVolume then runs a
    /// second time here.
    /// </summary>
    public void RefreshToggle()
    {
        if (GameDataManager.isSoundOn)
        {
            toggle.isOn = false;    
        }
        else
        {
            toggle.isOn = true;    
        }

        MonoSingleton<BgmManager>.Instance.RefreshBgmVolume();
    }

    void ToggleValueChanged(UnityEngine.UI.Toggle change)
    {
        Debug.Log(">>> SoundToggleOff  change.isOn / " + change.isOn);

        // For example, checking this toggle sets isSoundOn to false, and BgmManager then
        // recomputes the music volume.
        if (change.isOn)
        {	//on
            GameDataManager.isSoundOn = false; 
        }
        else
        {	//off
            GameDataManager.isSoundOn = true;
        }

        MonoSingleton<BgmManager>.Instance.RefreshBgmVolume();
        Debug.Log("#### SoundToggleOff  GameDataManager.isSoundOn / " + GameDataManager.isSoundOn);
    }
}

/// <summary>
/// Direct mapping: checked means isSoundOn is true; otherwise it works the same way as
/// SoundToggleOff.
/// </summary>
public class SoundToggleOn : ButtonBase
{
    UnityEngine.UI.Toggle toggle;

    void Awake()
    {
        toggle = this.GetComponent<UnityEngine.UI.Toggle>();
        toggle.onValueChanged.AddListener(
            delegate (bool isOn)
            {
                ToggleValueChanged(toggle);
            });
        Debug.Log("!!! SoundToggleOn / " + toggle.isOn);
    }

    public void RefreshToggle()
    {
        if (GameDataManager.isSoundOn)
        {
            toggle.isOn = true;
        }
        else
        {
            toggle.isOn = false;    
        }

        MonoSingleton<BgmManager>.Instance.RefreshBgmVolume();
    }
    void ToggleValueChanged(UnityEngine.UI.Toggle change)
    {
        Debug.Log(">>> SoundToggleOn  change.isOn / " + change.isOn);

        if (change.isOn)
        {	//on
            GameDataManager.isSoundOn = true;
        }
        else
        {           
			//off
            GameDataManager.isSoundOn = false; 
        }

        MonoSingleton<BgmManager>.Instance.RefreshBgmVolume();
        Debug.Log("#### SoundToggleOn  GameDataManager.isSoundOn / " + GameDataManager.isSoundOn);
    }
}

public class StartButton : ButtonBase
{
    public void OnClick()
    {
        Debug.Log("StartButton");
        MonoSingleton<GamePlayManager>.Instance.StartGamePlay();
    }

    /// <summary>
    /// With a ticket, the step-2 boost is granted at once through OnRewardBoostStep2; without one,
    /// a rewarded ad for the same reward type is requested.
    /// </summary>
    public void OnClickBoosterAd()
    {
		if(SpecDataManager.CheckTicketBalance())
		{
			MonoSingleton<AppEventManager>.Instance.SendAppEventTicketConsumed(1, AdRewardType.BoostStep2);
			MonoSingleton<EffectManager>.Instance.SpawnCoinUseEff(this.transform.position, CoinUseEffectType.TicketEffect);
			SpecDataManager.UseTicket();
			MonoSingleton<AdManager>.Instance.OnRewardBoostStep2();
		}
		else
		{
			MonoSingleton<AdManager>.Instance.ShowRewardAVIAd(AdRewardType.BoostStep2);
		}
    }
}
public class TicketSaleButton : MonoBehaviour
{
	public void OnClick()
	{
		// The result is cast with as, so a popup of another type yields null and the click does
		// nothing, not even increment the open count.
		PopupAdPassTicket popup = MonoSingleton<UIManager>.Instance.TurnOnPopup(PopupType.AdPassTicket) as PopupAdPassTicket;
		if(popup != null)
		{
			TicketMachinePanel.ticketSaleOpenCount++;
			// The open count is incremented first. Then infoType 2 initializes the popup with 6,
			// and any other value initializes it with 5.
			if(TicketMachinePanel.infoType == 2)
			{
				popup.Init(6);
			}
			else
			{
				popup.Init(5);
			}
		}
	}
}


/// cheat
public class AimingCheatButton : MonoBehaviour
{
    public void OnClick()
    {
        // Each click flips the global auto-aim flag, which DebugAimingModeText displays.
        GameDataManager.isAutoAiming = !GameDataManager.isAutoAiming;
        Debug.Log("!!!! Aiming cheat !!!! " + GameDataManager.isAutoAiming);


    }
}

public class DebugBirdCountText : MonoBehaviour
{
    void Update()
    {
        // The label is rebuilt every frame from the debug catch counter, with a GetComponent
        // lookup each time.
        GetComponent<UnityEngine.UI.Text>().text = "Bird : " + GameDataManager.debugCatchedBirdCount;
    }

}

public class DeleteCheatButton : MonoBehaviour
{
    public void OnClick()
    {
        Debug.Log("!!!! D !!!!");
        // Clears every ObscuredPrefs key and sets deletedAllbyCheat on GamePlayManager; values
        // already held in GameDataManager are not reset here.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteAll(); 
		MonoSingleton<GamePlayManager>.Instance.deletedAllbyCheat = true;
    }
}

public class MoneyCheatButton : MonoBehaviour
{
    public void OnClick()
    {
        Debug.Log("!!!! C !!!!");

		// Each click adds 10000 coins, with no cap.
		GameDataManager.coin += 10000;
    }
}


///soundbutton
[RequireComponent(typeof(Button))]
public class ClickSound : MonoBehaviour
{
    /// <summary>
    /// The Button is looked up on every access; RequireComponent ensures the object has one.
    /// </summary>
    private Button button { get { return GetComponent<Button>(); } }
	void Start()
	{
		// The click sound is added once in Start as an extra listener, alongside any listeners
		// wired elsewhere.
		button.onClick.AddListener(() => 
			{
				MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.sfx_click); 
			});
	}
}
public class LobbyIconCrossPromotion : MonoBehaviour
{
	public void OnPressButtonCrossPromotion()
	{
		MonoSingleton<UIManager>.Instance.TurnOnPopup(PopupType.CrossPromotion);
	}
}
