/*
 * Drives the game's screen-level UI: it switches between lobby, result and in-game panels, opens
 * the popups, and refreshes the widgets for upgrades, the booster gauge, the aiming arrow and the
 * bird results. It is a singleton, and much of its state is static or comes from GameDataManager,
 * so other systems read values such as currentPanelState and the upgrade pay types directly. Init
 * must run before any popup call, because TurnOnPopup and TurnOffAllPanel index into the popups
 * array that Init fills. Each round, the bird methods run in a fixed order: CountCatchedBirds
 * fills catchedBirdCounts, CountNoticeBird and processInstantiateBirdResults read it, and the
 * Destroy methods remove the spawned objects afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIManager : MonoSingleton<UIManager>
{
    /// <summary>
    /// Booster button variants. Only steps 0, 1 and 3 have their own button object;
    /// SetButtonBoosterAs shows at most one of them at a time.
    /// </summary>
    public GameObject buttonBoosterOff, buttonBoosterStep1, buttonBoosterStep3;
    public GameObject textBoosterStep1Obj, textBoosterStep2Obj, textBoosterStep3Obj;
    public GameObject uiBoosterGageObj;
    public Image uiBoosterGageProgressBar;
    public Text textBoosterStep1, textBoosterStep2, textBoosterStep3;
    public Image buttonBoosterImage;
    public Text textButtonBooster;
    
    /// <summary>
    /// Screen panels. TurnOffAllPanel hides all of them, then TurnOnPanel re-enables the subset for
    /// the chosen PanelState.
    /// </summary>
    public GameObject resultTextPanel;
    public GameObject resultCenterPanel;
    public GameObject gameUpCenterPanel;
    public GameObject ingameRightPanel;
    public GameObject gameRightPanel, gameCenterPanel;
    public GameObject lobbyLeftPanel, lobbyRightPanel, lobbyCenterPanel;
    public GameObject ticketMachinePanel;
    public GameObject gumPanel;
    public GameObject shopPanel;
    public GameObject settingPanel;
    public GameObject tutorialPanel;
    public EmergencyEjectionButton emergencyEjectionButton;

    /// <summary>
    /// popupPrefabs is instantiated once in Init, and the copies go into popups at the same index,
    /// so the prefab order must match the PopupType enum values used to index popups in
    /// TurnOnPopup.
    /// </summary>
    public GameObject[] popupPrefabs;
    public GameObject[] popups;
    /// <summary>
    /// The single open popup. TurnOnPopup refuses to open another while this is non-null, so only
    /// one popup is ever shown at a time.
    /// </summary>
    public GameObject currentPopup;
    public Transform popupRoot;
    /// <summary>
    /// The AdPassTicket popup goes under this root and uses lowLayerPopupBackground instead of
    /// popupBackground; every other popup uses popupRoot.
    /// </summary>
    public Transform lowLayerPopupRoot;
    public GameObject popupBackground;
    public GameObject lowLayerPopupBackground;

    public GameObject settingBackButton;
    public GameObject gumBackButton;
    public GameObject shopBackButton;
    public GameObject ticketMachineBackButton;

    public GameObject gumCoinUI;
    public GameObject gumTicketUI;

    public GameObject countDownBoard;
    public Text countDownText;

    /// <summary>
    /// Fill colours for the aiming arrow. updateAimingArrowFirePower blends green to blue over the
    /// lower power range and blue to red over the upper range.
    /// </summary>
    Color colorGreen = new Color32(0, 189, 71, 255);
    Color colorBlue = new Color32(17, 124, 202, 255);
    Color colorRed = new Color32(255, 52, 81, 255);

    /// <summary>
    /// Matching outline and shadow colours, blended with the same ratios as the fill colours.
    /// </summary>
    Color outlineColorGreen = new Color32(229, 255, 137, 255);
    Color outlineColorBlue = new Color32(144, 255, 204, 255);
    Color outlineColorRed = new Color32(249, 255, 107, 255);
    
    /// <summary>
    /// Static so that other systems can read it without the instance. LateUpdate and
    /// CheckAndShowRewardPopup gate their behaviour on it, and TurnOnPanel sets it before it
    /// changes any panel.
    /// </summary>
    public static PanelState currentPanelState = PanelState.Lobby;

    /// <summary>
    /// The upgrade UI arrays are indexed per upgrade slot. RefreshUpgradeButtons and LateUpdate
    /// always loop over three slots, so each array needs at least three entries.
    /// </summary>
    [Header("Upgrade Buttons")]
    public GameObject[] upgradeButtonOn;
    public GameObject[] upgradeButtonOff;
    public GameObject[] upgradeCoinSetOn;
    public GameObject[] upgradeCoinSetOff;
    public GameObject[] upgradeAdSetOn;
    public GameObject[] upgradeAdSetOff;
    public Text[] levelTexts;
    public Text[] priceTexts;
    public Text[] levelOffTexts;
    public Text[] priceOffTexts;

    /// <summary>
    /// beforeUpgradePayType holds the state last drawn by SetButtonStatus, and
    /// currentUpgradePayType holds the wanted state. SetButtonStatus redraws a slot only when the
    /// two differ.
    /// </summary>
    public static UpgradePayType[] beforeUpgradePayType = { UpgradePayType.None, UpgradePayType.None, UpgradePayType.None };
    public static UpgradePayType[] currentUpgradePayType = { UpgradePayType.None, UpgradePayType.None, UpgradePayType.None };

    // aiming board
    public GameObject aimingBoard;
    /// <summary>
    /// aimingArrow is a filled Image whose fillAmount shows power; aimingArrowRoot is rotated to
    /// show the angle.
    /// </summary>
    public Transform aimingArrow;
    public Transform aimingArrowRoot;
    /// <summary>
    /// World position of the aiming board, captured in Init. The shake jitters around this point
    /// rather than around the board's current position, so the offsets do not build up.
    /// </summary>
    Vector3 aimingBoardAnchorPos;
    /// <summary>
    /// Last booster step drawn by updateBoosterStepText. InitGamePanel sets it to -1 so that the
    /// first update of a round always redraws, whatever the step is.
    /// </summary>
    public static int previousStep = -1;
    /// <summary>
    /// While true, updateShakeAimingArrow moves the aiming board to a new random offset on each
    /// call.
    /// </summary>
    public static bool needShakeAimingBoardWeak = false;

    [Header("Bird Results")]
    public GameObject birdResultPrefab;
    public List<GameObject> birdResultsList = new List<GameObject>();
    public GameObject birdNotice;

    /// <summary>
    /// Per-bird-type catch counts for the current round, refilled by CountCatchedBirds. Slot 0 is
    /// the bird whose birdIndex is 1.
    /// </summary>
    public int[] catchedBirdCounts;
    public Transform birdResultRoot;

    [Header("Bird Notices")]
    public GameObject birdNoticePrefab;
    public List<GameObject> birdNoticeList = new List<GameObject>();
    public Transform birdNoticeIconRoot;
    /// <summary>
    /// Bird types picked for a notice by CountNoticeBird, at most three. The list persists until
    /// InstantiateNoticeBird consumes and clears it.
    /// </summary>
    List<int> noticeBirdIndexList = new List<int>();

    public IconNew refreshNewGumIcon;
    
    public Image gumShopIconImage;

    public GameObject tutorialBoost;

    /// <summary>
    /// Called once at startup. It builds every popup up front and leaves them inactive until
    /// TurnOnPopup enables one.
    /// </summary>
    public override void Init()
    {
        // Saved before anything can shake the board, so it is the resting position.
        aimingBoardAnchorPos = aimingBoard.transform.position;

        // Fixed at 11 slots, one per PopupType index. Popups are looked up by enum value, not by
        // list order.
        popups = new GameObject[11];

        for (int i = 0; i < popupPrefabs.Length; i++)
        {
            popups[i] = Instantiate(popupPrefabs[i]);
            
            if (i == (int)PopupType.AdPassTicket)
            {
                // SetParent keeps the world position by default, so the local position and scale
                // are reset below to centre the popup under its new root.
                popups[i].transform.SetParent(lowLayerPopupRoot);
            }
            else
            {
                popups[i].transform.SetParent(popupRoot);
            }

            popups[i].transform.localPosition = Vector3.zero;
            popups[i].transform.localScale = Vector3.one;
            // Puts each newly built popup last among its siblings, so it draws above those before
            // it.
            popups[i].transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Battery indicator objects in display order. The first N are lit for N batteries.
    /// </summary>
    public GameObject[] ejectionBatteryObjs;

    /// <summary>
    /// Hides every indicator, then lights the first batteryCount of them, clamped to the array. For
    /// example, with 3 objects and batteryCount 2: index = min(2, max(0, 1)) = 1, so objects 0 and
    /// 1 light. With batteryCount 5, index is clamped to 2 and all three light. With zero
    /// batteries, all stay hidden.
    /// </summary>
    public void RefreshEjectionBattery()
    {
        for (int i = 0; i < ejectionBatteryObjs.Length; i++)
        {
            ejectionBatteryObjs[i].SetActive(false);
        }

        if (GameDataManager.batteryCount > 0)
        {
            int index = Mathf.Min(ejectionBatteryObjs.Length - 1, Mathf.Max(0, GameDataManager.batteryCount - 1));
            for (int i = 0; i < ejectionBatteryObjs.Length; i++)
            {
                if (i <= index)
                {
                    ejectionBatteryObjs[i].SetActive(true);
                }
            }
        }
    }
    

    /// <summary>
    /// Forwards the request only when the button's static enabled flag differs from the request,
    /// which avoids redundant SetButtonEnable calls.
    /// </summary>
    public void updateEmergencyEjectionButton(bool isOn)
    {
        if (EmergencyEjectionButton.isButtonEnable != isOn)
        {
            emergencyEjectionButton.SetButtonEnable(isOn);
        }
    }

    /// <summary>
    /// Offers the ad-pass ticket package after at least 20 plays for the package popup. The Init
    /// argument picks the variant: 4 if the shop was never opened, 5 if it was opened but nothing
    /// was bought, 6 if a ticket was bought and 20 or fewer tickets remain. It returns true
    /// whenever one of these conditions matched, even if TurnOnPopup returned null because another
    /// popup was open.
    /// </summary>
    public bool CheckAndShowTicketPackagePopup()
    {
        bool isChecked = false;

        // Skips the check once the ticket popup is flagged as opened this time. InitResultPanel
        // clears that flag at each result screen.
        if (GameDataManager.isTicketPopupOpenedThisTime == true)
        {
            return false;
        }
        
        if (GameDataManager.isShopOpened == false && GameDataManager.isTicketPurchased == false && GameDataManager.playCountForPackagePopup >= 20)
        {
            PopupAdPassTicket popup = (PopupAdPassTicket)TurnOnPopup(PopupType.AdPassTicket);
            if (popup != null)
            {
                popup.Init(4);
            }
            
            isChecked = true;
        }
        else if (GameDataManager.isShopOpened == true && GameDataManager.isTicketPurchased == false && GameDataManager.playCountForPackagePopup >= 20)
        {
            PopupAdPassTicket popup = (PopupAdPassTicket)TurnOnPopup(PopupType.AdPassTicket);
            if (popup != null)
            {
                popup.Init(5);
            }
            
            isChecked = true;
        }
        else if (GameDataManager.isTicketPurchased == true && GameDataManager.ticket <= 20 && GameDataManager.playCountForPackagePopup >= 20)
        {
            PopupAdPassTicket popup = (PopupAdPassTicket)TurnOnPopup(PopupType.AdPassTicket);
            if (popup != null)
            {
                popup.Init(6);
            }
            
            isChecked = true;
        }

        return isChecked;
    }

    /// <summary>
    /// Shows the away-time coin reward popup, but only on the lobby or result screen and only when
    /// no rewarded or interstitial ad is on screen.
    /// </summary>
    public void CheckAndShowRewardPopup()
    {
        if (AdManager.isRewardAdShowing == true || AdManager.isInterstitialAdShowing == true)
        {
            return;
        }

        if (UIManager.currentPanelState == PanelState.Lobby || UIManager.currentPanelState == PanelState.Result)
        {
            int gapTimeSec = TimeManager.Instance.GetGapTimeSec(TimeType.CoinBonus);
            int rewardedMoney = SpecDataManager.GetRewardCoin();

            // Both conditions are needed: enough seconds since the coin bonus timer, more than the
            // MinTimeCoinEarnAway threshold, and a positive reward amount.
            if (gapTimeSec > DataManager.Instance.DBDatas.header.MinTimeCoinEarnAway && rewardedMoney > 0)
            {
                StartCoroutine(delayedTurnOnPopup());
            }
        }
    }

    /// <summary>
    /// Waits until the end of the current frame before opening the reward popup.
    /// </summary>
    public IEnumerator delayedTurnOnPopup()
    {
        yield return new WaitForEndOfFrame();
        TurnOnPopup(PopupType.Reward);
    }

    public void CheckAndTurnOnRatingPopup()
    {
        StartCoroutine(delayedCheckAndTurnOnRatingPopup());
    }

    /// <summary>
    /// After half a second, asks for a rating on every fifteenth play (totalPlayCount 14, 29, 44
    /// and so on), until the RATING_SHOWN preference is true.
    /// </summary>
    public IEnumerator delayedCheckAndTurnOnRatingPopup()
    {
        yield return new WaitForSeconds(0.5f);
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("RATING_SHOWN", false) == false && GameDataManager.totalPlayCount % 15 == 14)
        {
            UIManager.Instance.TurnOnPopup(PopupType.Rating);
        }
    }

    public void TurnOnInfoPopup()
    {
        StartCoroutine(delayedTurnOnInfoPopup());
    }

    public IEnumerator delayedTurnOnInfoPopup()
    {
        yield return new WaitForSeconds(0.5f);
        UIManager.Instance.TurnOnPopup(PopupType.Info);
    }

    public void TurnOnGameRewardPopup()
    {
        StartCoroutine(delayedTurnOnGameRewardPopup());
    }

    public IEnumerator delayedTurnOnGameRewardPopup()
    {
        yield return new WaitForSeconds(0.5f);
        UIManager.Instance.TurnOnPopup(PopupType.GameReward);
    }

    /// <summary>
    /// Returns null without opening anything if a popup is already open. Otherwise it activates the
    /// popup at the enum's index, shows the background that matches its layer, records it as
    /// currentPopup and returns its Popup component. Callers cast that component to the concrete
    /// type and must null-check it.
    /// </summary>
    public Popup TurnOnPopup(PopupType type)
    {
        Debug.Log("TurnOnPopup / " + type);

        if (currentPopup != null)
        {
            return null;
        }

        popups[(int)type].SetActive(true);

        if (type == PopupType.AdPassTicket)
        {
            lowLayerPopupBackground.SetActive(true);
        }
        else
        {
            popupBackground.SetActive(true);
        }

        currentPopup = popups[(int)type];
        
        return currentPopup.GetComponent<Popup>();
    }

    /// <summary>
    /// Both backgrounds are hidden, whatever the popup layer, so this also clears a background left
    /// on with no popup open.
    /// </summary>
    public void TurnOffCurrentPopup()
    {
        if (currentPopup != null)
        {
            currentPopup.SetActive(false);
            currentPopup = null;
        }

        popupBackground.SetActive(false);
        lowLayerPopupBackground.SetActive(false);
    }

    public void RefreshGumIcon()
    {
        gumShopIconImage.sprite = SpriteManager.Instance.GetGumIconSpr(GameDataManager.gumEquipIndex);
        refreshNewGumIcon.Refresh();
    }

    /// <summary>
    /// Assigns the ad-paid upgrade slot when none is assigned (upgradeAdIndex is -1) and at least 4
    /// plays have passed since the last ad. The slot with the highest coin price wins, and on a tie
    /// the lower index wins, because only a strictly higher price replaces the maximum. For
    /// example, prices 100, 250, 250 give slot 1.
    /// </summary>
    public void RefreshUpgradeButtons()
    {
        if (GameDataManager.upgradeAdIndex == -1 && GameDataManager.playCountAfterAd >= 4)
        {
            int maxCoinPrice = 0;
            int maxIndex = 0;

            for (int i = 0; i < 3; i++)
            {
                int coinPrice = SpecDataManager.GetUpgradePrice(i);

                if (coinPrice > maxCoinPrice)
                {
                    maxCoinPrice = coinPrice;
                    maxIndex = i;
                }
            }

            GameDataManager.upgradeAdIndex = maxIndex;
        }

        for (int i = 0; i < 3; i++)
        {
            // Resetting the drawn state to None makes SetButtonStatus redraw every slot, even if
            // its pay type did not change.
            beforeUpgradePayType[i] = UpgradePayType.None;

            if (i == GameDataManager.upgradeAdIndex)
            {
                currentUpgradePayType[i] = UpgradePayType.Ad;
            }
            else
            {
                currentUpgradePayType[i] = UpgradePayType.Coin;
            }

            SetButtonStatus(i);
        }
    }

    /// <summary>
    /// Redraws one upgrade slot only when its wanted pay type differs from the one last drawn. An
    /// ad slot always shows as pressable. A coin slot, or an ad slot that is offline
    /// (AdDisconnected), shows as pressable only when the player has enough coins, and shows the
    /// greyed set with level and price otherwise.
    /// </summary>
    void SetButtonStatus(int i)
    {
        if (beforeUpgradePayType[i] == currentUpgradePayType[i])
        {
            return;
        }

        beforeUpgradePayType[i] = currentUpgradePayType[i];

        // Price and level are read fresh on each redraw.
        int coinPrice = SpecDataManager.GetUpgradePrice(i);
        int level = GameDataManager.upgradeLevels[i];

        if (currentUpgradePayType[i] == UpgradePayType.Ad)
        {
            upgradeButtonOn[i].SetActive(true);
            upgradeButtonOff[i].SetActive(false);
            upgradeAdSetOn[i].SetActive(true);
            upgradeCoinSetOn[i].SetActive(false);

            levelTexts[i].text = "LV " + level.ToString();
        }
        else if (currentUpgradePayType[i] == UpgradePayType.Coin || currentUpgradePayType[i] == UpgradePayType.AdDisconnected)
        {
            if (coinPrice <= GameDataManager.coin)
            {
                upgradeButtonOn[i].SetActive(true);
                upgradeButtonOff[i].SetActive(false);
                upgradeAdSetOn[i].SetActive(false);
                upgradeCoinSetOn[i].SetActive(true);

                levelTexts[i].text = "LV " + level.ToString();
                priceTexts[i].text = GameUtils.GetThousandCommaText(coinPrice);
            }
            else
            {
                upgradeButtonOn[i].SetActive(false);
                upgradeButtonOff[i].SetActive(true);
                upgradeAdSetOff[i].SetActive(false);
                upgradeCoinSetOff[i].SetActive(true);

                levelOffTexts[i].text = "LV " + level.ToString();
                priceOffTexts[i].text = GameUtils.GetThousandCommaText(coinPrice);
            }
        }
    }

    /// <summary>
    /// Runs every frame. In the lobby, with the full-screen ad ready and the internet reachable,
    /// offline ad slots return to Ad; in any other case Ad slots switch to AdDisconnected, which
    /// draws them as coin buttons. Only slots whose state actually flips are redrawn.
    /// </summary>
    void LateUpdate()
    {
        if (UIManager.currentPanelState == PanelState.Lobby && AdManager.Instance.IsEnableFullAVIBanner() == true && Application.internetReachability != NetworkReachability.NotReachable)
        {
            for (int i = 0; i < 3; i++)
            {
                if (currentUpgradePayType[i] == UpgradePayType.AdDisconnected)
                {
                    currentUpgradePayType[i] = UpgradePayType.Ad;
                    SetButtonStatus(i);
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (currentUpgradePayType[i] == UpgradePayType.Ad)
                {
                    currentUpgradePayType[i] = UpgradePayType.AdDisconnected;
                    SetButtonStatus(i);
                }
            }
        }
    }

    /// <summary>
    /// Sums the single-bird coin value of each detached bird. As in CountCatchedBirds, birdIndex is
    /// 1-based and is shifted to the 0-based index that SpecDataManager expects.
    /// </summary>
    public int CountDetachedBirdCoinSumOnFinal()
    {
        int earnedCoin = 0;

        for (int i = 0; i < GamePlayManager.Instance.detachedBirdList.Count; i++)
        {
            int birdIndex = GamePlayManager.Instance.detachedBirdList[i].GetComponent<Bird>().birdIndex - 1;
            int birdEarnedCoin = SpecDataManager.GetBirdEarnCoin(birdIndex, 1);

            earnedCoin += birdEarnedCoin;
        }

        return earnedCoin;
    }

    /// <summary>
    /// Clears the per-type counts, then adds one for each detached bird at slot birdIndex - 1. Each
    /// birdIndex must therefore fall within 1 to catchedBirdCounts.Length. It also stores the total
    /// in the debug counter and returns it.
    /// </summary>
    public int CountCatchedBirds()
    {
        int catchedBirdCount = 0;

        for (int i = 0; i < catchedBirdCounts.Length; i++)
        {
            catchedBirdCounts[i] = 0;
        }

        for (int i = 0; i < GamePlayManager.Instance.detachedBirdList.Count; i++)
        {
            int birdIndex = GamePlayManager.Instance.detachedBirdList[i].GetComponent<Bird>().birdIndex - 1;
            catchedBirdCounts[birdIndex] += 1;
            catchedBirdCount++;
        }
        GameDataManager.debugCatchedBirdCount = catchedBirdCount;

        return catchedBirdCount;
    }

    /// <summary>
    /// Picks up to three caught bird types that were not noticed before and marks each one as
    /// noticed in GameDataManager when it is added. Once the list is full, it returns 3 as soon as
    /// a further new type appears, and that type stays unmarked. The result counts pending entries
    /// in noticeBirdIndexList, which can include types from an earlier call that
    /// InstantiateNoticeBird has not yet consumed.
    /// </summary>
    public int CountNoticeBird()
    {
        for (int i = 0; i < catchedBirdCounts.Length; i++)
        {
            if (GameDataManager.checkBirdNoticed[i] == 0 && catchedBirdCounts[i] != 0)
            {
                if (noticeBirdIndexList.Count < 3)
                {
                    noticeBirdIndexList.Add(i);
                    GameDataManager.checkBirdNoticed[i] = 1;
                }
                else
                {
                    return 3;
                }
            }
        }

        return noticeBirdIndexList.Count;
    }

    /// <summary>
    /// Spawns one notice icon for each pending bird type, with a per-bird scale from GameUtils. It
    /// keeps the icons in birdNoticeList for DestroyBirdNotices, then clears the pending list so
    /// the same types are not spawned twice.
    /// </summary>
    public void InstantiateNoticeBird()
    {
        for (int i = 0; i < noticeBirdIndexList.Count; i++)
        {
            GameObject noticeIcon = Instantiate(birdNoticePrefab);
            noticeIcon.transform.SetParent(birdNoticeIconRoot);
            var scaleVal = GameUtils.GetScaleValueForNoticeBird(noticeBirdIndexList[i]);
            noticeIcon.transform.localScale = new Vector3(scaleVal, scaleVal, scaleVal);
            noticeIcon.GetComponent<NoticeIcon>().SetNoticeIcon(noticeBirdIndexList[i]);

            birdNoticeList.Add(noticeIcon);
        }
        noticeBirdIndexList.Clear();
        
    }

    public void DestroyBirdNotices()
    {
        for (int i = 0; i < birdNoticeList.Count; i++)
        {
            Destroy(birdNoticeList[i]);
        }
        birdNoticeList.Clear();
    }

    /// <summary>
    /// Builds the coin breakdown for the reward popup. The distance coins come first, truncated to
    /// int; for example, a distance of 123.9 at 0.5 coins per unit gives 61. Each caught bird type
    /// then adds its coins and spawns a result card at a random local position, x in -300..300 and
    /// y in -200..100, with a sound and a 0.5 second pause between cards. The total is published
    /// last, and the upgrade buttons are refreshed because the coin balance may have changed.
    /// </summary>
    public IEnumerator processInstantiateBirdResults()
    {
        yield return new WaitForSeconds(0.1f);

        int earnedCoin = 0;
        int catchedSortCount = 0;

        //거리로 번 코인 먼저 추가
        earnedCoin += (int)(GameDataManager.distance * DataManager.Instance.DBDatas.header.ConstantCoinPerDistance);

        // The static fields on PopupGameReward are set step by step, so code that reads them
        // during the coroutine sees partial bird totals; rewardCoin is set only at the end.
        PopupGameReward.distanceCoin = earnedCoin;
        PopupGameReward.birdCoin = 0;

        for (int i = 0; i < catchedBirdCounts.Length; i++)
        {
            if (catchedBirdCounts[i] == 0)
            {
                continue;
            }

            GameObject birdResult = Instantiate(birdResultPrefab);

            float ranX = Random.Range(-300f, 300f);
            float ranY = Random.Range(-200f, 100f);

            birdResult.transform.SetParent(birdResultRoot);
            birdResult.transform.localPosition = new Vector3(ranX, ranY);
            birdResult.transform.localScale = Vector3.one;

            int eachEarnedCoin = SpecDataManager.GetBirdEarnCoin(i, catchedBirdCounts[i]);
            earnedCoin += eachEarnedCoin;

            PopupGameReward.birdCoin += eachEarnedCoin;

            birdResult.GetComponent<BirdResult>().SetBirdResult(i, catchedBirdCounts[i], eachEarnedCoin);

            catchedSortCount++;

            birdResultsList.Add(birdResult);

            SoundManager.Instance.PlaySound(SoundType.sfx_point);

            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(0.1f);

        PopupGameReward.rewardCoin = earnedCoin;
        
        RefreshUpgradeButtons();
    }

    public void DestroyBirdResults()
    {
        for (int i = 0; i < birdResultsList.Count; i++)
        {
            Destroy(birdResultsList[i]);
        }
        birdResultsList.Clear();
    }

    /// <summary>
    /// Hides every panel, popup, background, back button and coin or ticket widget, and clears
    /// currentPopup so the next TurnOnPopup is not blocked. TurnOnPanel calls it so that each panel
    /// state starts from nothing.
    /// </summary>
    void TurnOffAllPanel()
    {
        resultTextPanel.SetActive(false);
        resultCenterPanel.SetActive(false);
        gameUpCenterPanel.SetActive(false);
        ingameRightPanel.SetActive(false);

        gameRightPanel.SetActive(false);
        gameCenterPanel.SetActive(false);

        lobbyLeftPanel.SetActive(false);
        lobbyRightPanel.SetActive(false);
        lobbyCenterPanel.SetActive(false);

        gumPanel.SetActive(false);
        shopPanel.SetActive(false);
        settingPanel.SetActive(false);
        ticketMachinePanel.SetActive(false);
        tutorialPanel.SetActive(false);

        for (int i = 0; i < popups.Length; i++)
        {
            popups[i].SetActive(false);
        }
        currentPopup = null;

        popupBackground.SetActive(false);
        lowLayerPopupBackground.SetActive(false);

        settingBackButton.SetActive(false);
        gumBackButton.SetActive(false);
        shopBackButton.SetActive(false);
        ticketMachineBackButton.SetActive(false);

        gumCoinUI.SetActive(false);
        gumTicketUI.SetActive(false);
    }

    /// <summary>
    /// Records the new state first and hides everything, then enables that state's panels and runs
    /// its init. A PanelState outside these three cases leaves every panel hidden.
    /// </summary>
    public void TurnOnPanel(PanelState panelState)
    {
        UIManager.currentPanelState = panelState;

        TurnOffAllPanel();

        switch (panelState)
        {
            case PanelState.Lobby:
                lobbyLeftPanel.SetActive(true);
                lobbyRightPanel.SetActive(true);
                lobbyCenterPanel.SetActive(true);
                ingameRightPanel.SetActive(false);
                gameRightPanel.SetActive(true);
                resultTextPanel.SetActive(true);
                InitLobbyPanel();
                break;
            case PanelState.Result:
                resultTextPanel.SetActive(true);
                resultCenterPanel.SetActive(true);
                ingameRightPanel.SetActive(false);
                gameRightPanel.SetActive(false);
                InitResultPanel();
                break;
            case PanelState.Game:
                gameUpCenterPanel.SetActive(true);
                gameRightPanel.SetActive(false);
                ingameRightPanel.SetActive(true);
                gameCenterPanel.SetActive(true);
                InitGamePanel();
                break;
        }
    }

    public void TurnOnSettingPanel()
    {
        settingPanel.SetActive(true);
        InitSettingPanel();
    }

    public void TurnOffSettingPanel()
    {
        settingPanel.SetActive(false);
        settingBackButton.SetActive(false);
    }

    /// <summary>
    /// Initialises the settings panel and shows its back button.
    /// </summary>
    public void InitSettingPanel()
    {
        settingPanel.GetComponent<SettingPanel>().Init();
        settingBackButton.SetActive(true);
    }

    public void TurnOnTicketMachinePanel()
    {
        ticketMachinePanel.SetActive(true);
        InitTicketMachinePanel();
    }

    public void TurnOnGumPanel()
    {
        gumPanel.SetActive(true);
        InitGumPanel();
    }

    public void TurnOnShopPanel()
    {
        shopPanel.SetActive(true);
        InitShopPanel();
    }

    public void TurnOffGumPanel()
    {
        gumPanel.SetActive(false);
        gumBackButton.SetActive(false);
        gumCoinUI.SetActive(false);
        gumTicketUI.SetActive(false);
    }
    
    /// <summary>
    /// Initialises the ticket machine panel and shows its back button together with the ticket
    /// counter.
    /// </summary>
    public void InitTicketMachinePanel()
    {
        ticketMachinePanel.GetComponent<TicketMachinePanel>().Init();
        ticketMachineBackButton.SetActive(true);
        gumTicketUI.SetActive(true);
    }

    public void TurnOffTicketMachinePanel()
    {
        ticketMachinePanel.SetActive(false);
        ticketMachineBackButton.SetActive(false);
        gumTicketUI.SetActive(false);
    }

    /// <summary>
    /// Initialises the gum panel and shows its back button together with the coin and ticket
    /// counters.
    /// </summary>
    public void InitGumPanel()
    {
        gumPanel.GetComponent<GumPanel>().Init();
        gumBackButton.SetActive(true);
        gumCoinUI.SetActive(true);
        gumTicketUI.SetActive(true);
    }

    public void TurnOffShopPanel()
    {
        shopPanel.SetActive(false);
        shopBackButton.SetActive(false);

        TurnOffGumCoinAndTicketUI();
    }

    /// <summary>
    /// Besides the UI, this sets isShopOpened, which CheckAndShowTicketPackagePopup uses to choose
    /// between package variants 4 and 5.
    /// </summary>
    public void InitShopPanel()
    {
        shopPanel.GetComponent<ShopPanel>().Init();
        shopBackButton.SetActive(true);

        TurnOnGumCoinAndTicketUI();

        GameDataManager.isShopOpened = true;
    }

    public void TurnOnGumTicketUIOnly()
    {
        gumTicketUI.SetActive(true);
    }

    public void TurnOffGumTicketUIOnly()
    {
        gumTicketUI.SetActive(false);
    }

    public void TurnOnGumCoinAndTicketUI()
    {
        gumCoinUI.SetActive(true);
        gumTicketUI.SetActive(true);
    }

    public void TurnOffGumCoinAndTicketUI()
    {
        gumCoinUI.SetActive(false);
        gumTicketUI.SetActive(false);
    }


    /// <summary>
    /// Runs on each return to the lobby. It hides the countdown, disables the ejection button,
    /// saves user data, redraws the upgrade buttons and gum icon, and turns off the purchase
    /// blocker.
    /// </summary>
    public void InitLobbyPanel()
    {
        UIManager.Instance.countDownBoard.SetActive(false);
        UIManager.Instance.updateEmergencyEjectionButton(false);

        LocalDataManager.Save_USER_INFO();
        RefreshUpgradeButtons();
        RefreshGumIcon();

        EffectManager.Instance.TurnOffPurchaseBlocker();
    }

    /// <summary>
    /// Clears the round's earned coins and starting boost step, and allows the ticket package popup
    /// to show again.
    /// </summary>
    public void InitResultPanel()
    {
        GameDataManager.earnedCoin = 0;

        GameDataManager.startBoostStep = 0;

        GameDataManager.isTicketPopupOpenedThisTime = false;

        birdNotice.SetActive(false);

        GameServiceManager.ReportScoreOnly();
    }

    /// <summary>
    /// Resets the in-game widgets. Setting previousStep to -1 forces the first booster update of
    /// the round to redraw.
    /// </summary>
    public void InitGamePanel()
    {
        UIManager.Instance.tutorialBoost.SetActive(false);

        UIManager.Instance.SetAimingBoard(false);

        UIManager.Instance.uiBoosterGageObj.SetActive(false);

        UIManager.previousStep = -1;
    }

    /// <summary>
    /// Freezes the game by setting timeScale to zero while the boost tutorial is shown.
    /// TurnOffTutorialBoost restores the normal time scale.
    /// </summary>
    public void TurnOnTutorialBoost()
    {
        Time.timeScale = 0f;
        tutorialBoost.SetActive(true);
    }
    
    public void TurnOffTutorialBoost()
    {
        Time.timeScale = 1f;
        tutorialBoost.SetActive(false);
    }

    /// <summary>
    /// Updates the gauge fill from the boost ratio, then the step labels, which redraw only when
    /// the step changes.
    /// </summary>
    public void updateBoosterGage()
    {
        uiBoosterGageProgressBar.fillAmount = GameUtils.GetBoostRatio();
        updateBoosterStepText();
    }

    /// <summary>
    /// Hides all three variants and shows the one for the given step. Step 2 has no object of its
    /// own; callers pass 1 for it. Any other value leaves all three hidden.
    /// </summary>
    public void SetButtonBoosterAs(int step)
    {
        buttonBoosterOff.SetActive(false);
        buttonBoosterStep1.SetActive(false);
        buttonBoosterStep3.SetActive(false);

        switch (step)
        {
            case 0:
                buttonBoosterOff.SetActive(true);
                break;
            case 1:
                buttonBoosterStep1.SetActive(true);
                break;
            case 3:
                buttonBoosterStep3.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Acts only when the boost step differs from the one last drawn. It greys every label, then
    /// highlights the current step's label in yellow, scales it to 1.2, triggers its animation and
    /// selects the button variant (steps 1 and 2 share the step-1 button).
    /// </summary>
    public void updateBoosterStepText()
    {
        var currentStep = GameUtils.GetBoostStep();
        if (previousStep != currentStep)
        {
            buttonBoosterImage.color = Color.gray;
            textButtonBooster.color = Color.gray;
            textBoosterStep1.color = Color.gray;
            textBoosterStep2.color = Color.gray;
            textBoosterStep3.color = Color.gray;

            switch (currentStep)
            {
                case 0:
                    SetButtonBoosterAs(0);
                    break;
                case 1:
                    textBoosterStep1Obj.GetComponent<Animator>().SetTrigger("play");
                    // Deactivating and reactivating the step-1 object restarts it, so its
                    // animation can play again.
                    textBoosterStep1Obj.SetActive(false);
                    textBoosterStep1Obj.SetActive(true);

                    textBoosterStep1.color = SpriteManager.Instance.BoostTextYellow;

                    SetButtonBoosterAs(1);
                    textBoosterStep1.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                case 2:
                    textBoosterStep2Obj.GetComponent<Animator>().SetTrigger("play");

                    textBoosterStep2.color = SpriteManager.Instance.BoostTextYellow;

                    SetButtonBoosterAs(1);
                    textBoosterStep2.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                case 3:
                    textBoosterStep3Obj.GetComponent<Animator>().SetTrigger("play");

                    textBoosterStep3.color = SpriteManager.Instance.BoostTextYellow;

                    SetButtonBoosterAs(3);
                    textBoosterStep3.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    break;
                default:
                    break;
            }


            // Shows the boost tutorial once, the first time a round reaches a boost step and the
            // round did not start with a boost. It pauses time through TurnOnTutorialBoost.
            if (currentStep != 0 && GameDataManager.boostTutorialShown == 0 &&  GameDataManager.startBoostStep == 0)
            {
                GameDataManager.boostTutorialShown = 1;

                UIManager.Instance.TurnOnTutorialBoost();
            }

            previousStep = currentStep;
        }
    }

    public void SetAimingBoard(bool active = true)
    {
        aimingBoard.SetActive(active);
    }

    /// <summary>
    /// Each call while the flag is set moves the board to a random point within 0.0075 world units
    /// of the saved anchor on x and y, with z unchanged.
    /// </summary>
    public void updateShakeAimingArrow()
    {
        if (UIManager.needShakeAimingBoardWeak == true)
        {
            Vector3 anchor = aimingBoardAnchorPos;
            float ranX = Random.Range(anchor.x - 0.0075f, anchor.x + 0.0075f);
            float ranY = Random.Range(anchor.y - 0.0075f, anchor.y + 0.0075f);
            aimingBoard.transform.position = new Vector3(ranX, ranY, anchor.z);
        }
    }

    /// <summary>
    /// Rotates the arrow's root about z, so the arrow's fill and colour stay separate from its
    /// direction.
    /// </summary>
    public void updateAimingArrowDegree(float angle)
    {
        aimingArrowRoot.localEulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// Maps power onto the min..max speed range for the fill. For example, with min 10 and max 30,
    /// a power of 20 gives a fill of 0.5. The colour blends green to blue from min to middle speed
    /// and blue to red from middle to max, so with a middle of 20 a power of 15 sits halfway
    /// between green and blue. Power outside min..max stays red, and the outline and shadow share
    /// the blended outline colour.
    /// </summary>
    public void updateAimingArrowFirePower(float power)
    {
        float ratio = (power - GamePlayManager.minSpeed) / (GamePlayManager.maxSpeed - GamePlayManager.minSpeed);
        aimingArrow.GetComponent<Image>().fillAmount = ratio;

        Color color = colorRed;
        Color outlineColor = outlineColorRed;

        //color 설정
        if (power >= GamePlayManager.minSpeed && power <= GamePlayManager.middleSpeed)
        {
            float colorRatio = (power - GamePlayManager.minSpeed) / (GamePlayManager.middleSpeed - GamePlayManager.minSpeed);

            color = Color.Lerp(colorGreen, colorBlue, colorRatio);
            outlineColor = Color.Lerp(outlineColorGreen, outlineColorBlue, colorRatio);
        }
        else if (power > GamePlayManager.middleSpeed && power <= GamePlayManager.maxSpeed)
        {
            float colorRatio = (power - GamePlayManager.middleSpeed) / (GamePlayManager.maxSpeed - GamePlayManager.middleSpeed);

            color = Color.Lerp(colorBlue, colorRed, colorRatio);
            outlineColor = Color.Lerp(outlineColorBlue, outlineColorRed, colorRatio);
        }

        aimingArrow.GetComponent<Image>().color = color;

        aimingArrow.GetComponent<Outline>().effectColor = outlineColor;
        aimingArrow.GetComponent<Shadow>().effectColor = outlineColor;
    }
}
