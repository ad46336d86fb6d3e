/*
 * Totals and shows the end-of-game coin reward, then lets the player claim it or double it. On
 * enable it adds the detach bonus, in-game coins and a percentage bonus to the static reward,
 * fills the breakdown labels, and resets the run counters. Claiming spawns coin effects, may show
 * an interstitial, reports the game end and continues the result flow. Doubling spends a ticket if
 * one is held, or shows a rewarded ad otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupGameReward : Popup
{
    public Text bonusCoinText;
    public Text addCoinText;
    public Text birdCoinText;
    public Text distanceCoinText;
    public Text inCoinText;

    public Text addCoinDetailText;
    public Text birdCoinDetailText;
    public Text distanceCoinDetailText;
    public Text addCoinDescText;

    public static int birdCoin = 0;
    public static int distanceCoin = 0;
    public static int rewardCoin = 0;


    public override void OnEnable()
    {
        base.OnEnable();

        // Totals and labels are only updated while rewardCoin is positive; otherwise the labels
        // keep their previous text.
        if (rewardCoin > 0)
        {
            birdCoin += GameDataManager.detachBonusCoin;    //새 버드 떼어낼 때 번 코인, 잼, 쿠키 해당
            rewardCoin += birdCoin;
            rewardCoin += GameDataManager.inCoin;
            float coinAddRatio = SpecDataManager.GetCoinAddRatio();
            // The bonus applies to the already-summed reward. For example, a total of 200 at ratio
            // 0.15 gives addCoin 30, a final 230, and a detail label of "+15%".
            int addCoin = Mathf.RoundToInt(rewardCoin * coinAddRatio);

            rewardCoin += addCoin;

            inCoinText.text = GameDataManager.inCoin == 0 ? "0" : GameUtils.GetThousandCommaText(GameDataManager.inCoin);
            birdCoinText.text = birdCoin == 0 ? "0" : GameUtils.GetThousandCommaText(birdCoin);
            distanceCoinText.text = distanceCoin == 0 ? "0" : GameUtils.GetThousandCommaText(distanceCoin);
            addCoinText.text = addCoin == 0 ? "0" : GameUtils.GetThousandCommaText(addCoin);

            addCoinDescText.text = LocalizationText.GetText("GAME_REWARD_COIN");
            birdCoinDetailText.text = ((int)GameDataManager.totalBirdCount).ToString();
            distanceCoinDetailText.text = GameUtils.GetThousandCommaText(Mathf.RoundToInt(GameDataManager.distance)) + "ft";
            addCoinDetailText.text = "+" + Mathf.RoundToInt(coinAddRatio * 100) + "%";

            bonusCoinText.text = rewardCoin == 0 ? "0" : GameUtils.GetThousandCommaText(rewardCoin);


            // The per-run counters are zeroed so they are not added again the next time the popup
            // is enabled.
            GameDataManager.inCoin = 0;
            GameDataManager.detachBonusCoin = 0;
            GameDataManager.totalBirdCount = 0;
        }
    }

    public void OnClickGet()
    {
        Debug.Log("OnClickGet");
        EffectManager.Instance.SpawnAllCoinEffs(rewardCoin, false);
        AdManager.Instance.CheckAndShowInterstitialAd();
        AppEventManager.Instance.SendAppEventGameEnded(rewardCoin, false);
        GamePlayManager.Instance.ContinueResultFlow3();

        AppEventManager.Instance.SendAppEventInitialLaunchFunnel((int)AppEventManager.InitialLaunchFunnelSteps._05RewardClaimButtonClicked, AppEventManager.InitialLaunchFunnelParameter.Null, 0);
        base.OnClickClose();
    }

    public void OnClickAd()
    {
        Debug.Log("OnClickAd");

        //티켓이 있으면 2배를 넣어준다.
        if (SpecDataManager.CheckTicketBalance())
        {
            AppEventManager.Instance.SendAppEventTicketConsumed(1, AdRewardType.GameDoubleCoin);
            SpecDataManager.UseTicket();
            EffectManager.Instance.SpawnCoinUseEff(transform.position, CoinUseEffectType.TicketEffect);
            AdManager.Instance.OnRewardGameDoubleCoin();
            DoAfterAd();
        }
        else
        {
            AppEventManager.Instance.SendAppEventInitialLaunchFunnel((int)AppEventManager.InitialLaunchFunnelSteps._04_2RewardAdButtonClicked, AppEventManager.InitialLaunchFunnelParameter.Null, 0);
            AdManager.Instance.ShowRewardAVIAd(AdRewardType.GameDoubleCoin, DoAfterAd);
        }
    }

    /// <summary>
    /// Continues the result flow and closes. Unlike OnClickGet, it spawns no coin effects and sends
    /// no game-ended event.
    /// </summary>
    void DoAfterAd()
    {
        GamePlayManager.Instance.ContinueResultFlow3();
        base.OnClickClose();
    }

    public override void OnClickClose()
    {
        Debug.Log("OnClickClose 1");
        // Closing counts as claiming, so the reward is never skipped.
        OnClickGet();
        base.OnClickClose();
    }
}
