/*
 * Checks how upgrades and rewards get paid: with coins, with a held ticket, or by watching a
 * rewarded ad, and covers the booster ad, ad-paid ejection and ad-doubled rewards. The static
 * constructor subscribes once to Report and records every ads report except banner ones. Tests can
 * then compare the exact list of rewarded-ad outcomes. Each test clears the list just before the
 * step it checks. Ads.NextResult sets how the next ad ends. RoundTests helpers supply the lobby
 * and the played rounds.
 */
using System.Collections.Generic;
using AdNetwork;
using StandIn;
using UnityEngine;
using Xunit;

public class UpgradeTests
{
    /// <summary>
    /// This list is shared by every test and is never unsubscribed, so a test must clear it before
    /// a check.
    /// </summary>
    static readonly List<string> ads = new List<string>();

    static UpgradeTests()
    {
        Report.Received += (service, text) =>
        {
            // Banner reports are dropped so that only outcomes such as "rewarded Upgrade: watched"
            // remain.
            if (service == "ads" && !text.StartsWith("banner"))
            {
                ads.Add(text);
            }
        };
    }

    /// <summary>
    /// A new player's lobby with PowerButton (the priciest upgrade) offered by ad, as after four rounds.
    /// </summary>
    static void LobbyWithAnAdUpgrade()
    {
        RoundTests.Lobby();
        // Four plays since the last ad, followed by a refresh, switch upgrade index 1 to ad
        // payment; the assert guards this setup.
        GameDataManager.playCountAfterAd = 4;
        UIManager.Instance.RefreshUpgradeButtons();
        Assert.Equal(UpgradePayType.Ad, UIManager.currentUpgradePayType[1]);
        ads.Clear();
    }

    [Fact]
    public void ACoinUpgradeSpendsTheShownPriceAndNothingWithoutTheCoins()
    {
        RoundTests.Lobby();
        string price = UIManager.Instance.priceTexts[1].text;

        string screen = Launch.Run("tap PowerButton", "show");
        Assert.Contains("PowerButtonLevelOff: LV 2", screen);
        // The shown price is parsed from the label, so a price of 120 would leave 180 coins.
        Assert.Contains("wallet: coin " + (300 - int.Parse(price)), screen);

        Launch.Run("tap PowerButton");
        // The second tap must change nothing: coin and level stay at the values left by the first
        // purchase.
        Assert.Equal(300 - int.Parse(price), GameDataManager.coin);
        Assert.Equal(2, GameDataManager.upgradeLevels[1]);
    }

    [Fact]
    public void AfterFourRoundsThePriciestUpgradeIsOfferedByAd()
    {
        RoundTests.Lobby();
        // Three plays plus the round played next make four, which is the count the ad offer needs.
        GameDataManager.playCountAfterAd = 3;
        RoundTests.PlayRound();
        Launch.Run("tap PopupGameReward.OnClickGet", "wait 5", "tap Popup.OnClickClose");
        Assert.True(UIManager.Instance.upgradeAdSetOn[1].activeInHierarchy);
        Assert.False(UIManager.Instance.upgradeCoinSetOn[1].activeInHierarchy);

        long coin = GameDataManager.coin;
        ads.Clear();
        Launch.Run("tap PowerButton");
        Assert.Equal(new[] { "rewarded Upgrade: watched" }, ads);
        Assert.Equal(2, GameDataManager.upgradeLevels[1]);
        Assert.Equal(coin, GameDataManager.coin);
        Assert.Equal(0, GameDataManager.playCountAfterAd);
        // Paying by ad costs no coins, resets the play count to 0 and returns the button to coin
        // payment.
        Assert.Equal(UpgradePayType.Coin, UIManager.currentUpgradePayType[1]);
    }

    [Fact]
    public void AnAdUpgradeSpendsAHeldTicketBeforeAnyAd()
    {
        LobbyWithAnAdUpgrade();
        GameDataManager.ticket = 1;

        Launch.Run("tap PowerButton");
        Assert.Empty(ads);
        Assert.Equal(0, GameDataManager.ticket);
        Assert.Equal(2, GameDataManager.upgradeLevels[1]);
        // The held ticket is spent instead of showing an ad, and upgradeAdIndex is left at -1.
        Assert.Equal(-1, GameDataManager.upgradeAdIndex);
    }

    [Fact]
    public void ASkippedAdPaysNothingAndTwentyPlaysOfferTheTicketPackFirst()
    {
        LobbyWithAnAdUpgrade();
        Ads.NextResult = AdResult.Skipped;
        Launch.Run("tap PowerButton");
        Assert.Equal(new[] { "rewarded Upgrade: skipped" }, ads);
        Assert.Equal(1, GameDataManager.upgradeLevels[1]);
        // After a skipped ad, the level stays 1 and the offer stays on ad payment.
        Assert.Equal(UpgradePayType.Ad, UIManager.currentUpgradePayType[1]);

        ads.Clear();
        GameDataManager.playCountForPackagePopup = 20;
        // With playCountForPackagePopup at 20, the tap opens the ticket package popup, with no ad
        // and no upgrade.
        Assert.Contains("popup: PopupAdPassTicket", Launch.Run("tap PowerButton", "show"));
        Assert.Empty(ads);
        Assert.Equal(1, GameDataManager.upgradeLevels[1]);
    }

    [Fact]
    public void ABoosterAdStartsTheFlightAtStep2()
    {
        RoundTests.Lobby();
        ads.Clear();
        Launch.Run("tap StartButton.OnClickBoosterAd");
        Assert.Equal(new[] { "rewarded BoostStep2: watched" }, ads);
        Assert.True(GamePlayManager.Instance.auraObj.activeSelf);

        RoundTests.Fly();
        // The watched booster ad makes the flight start at boost step 2, so BoostButton shows
        // effBooster2.
        Assert.Equal(2, GameUtils.GetBoostStep());
        Launch.Run("tap BoostButton");
        Assert.True(GamePlayManager.Instance.bulletGum.GetComponent<BulletGum>().effBooster2.activeSelf);
    }

    [Fact]
    public void EjectionByAdRunsTimeAgainAndEjectsOnlyWhenWatched()
    {
        RoundTests.Lobby();
        GameDataManager.totalPlayCount = 2;
        RoundTests.FallAfterBoost();

        Ads.NextResult = AdResult.Skipped;
        Launch.Run("tap EmergencyEjectionButton");
        Assert.Equal(1f, Time.timeScale);
        // After a skipped ad, the time scale returns to 1 and all three batteries remain.
        Assert.Equal(3, GameDataManager.batteryCount);

        Launch.Run("tap EmergencyEjectionButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, GameDataManager.batteryCount);
        // The second tap ejects: the batteries drop from 3 to 2 and one ejection is counted.
        Assert.Equal(1, GameDataManager.ejectionUsedCount);
    }

    [Fact]
    public void AnAdDoublesTheGameReward()
    {
        RoundTests.Lobby();
        long coin = GameDataManager.coin;
        RoundTests.PlayRound();
        int reward = PopupGameReward.rewardCoin;

        Launch.Run("tap PopupGameReward.OnClickAd", "wait 5");
        // A reward of 100 would add 200 coins, and the game then returns to the lobby.
        Assert.Equal(coin + 2 * reward, GameDataManager.coin);
        Assert.Equal(PanelState.Lobby, UIManager.currentPanelState);
    }

    [Fact]
    public void ATicketOrAnAdDoublesTheTimeAwayAndLuckyBoxRewards()
    {
        RoundTests.Lobby();
        long coin = GameDataManager.coin;
        GameDataManager.ticket = 1;
        UIManager.Instance.TurnOnPopup(PopupType.Reward);
        int reward = PopupReward.rewardCoin;
        Launch.Run("tap PopupReward.OnClickAd", "wait 3");
        Assert.Equal(0, GameDataManager.ticket);
        // The held ticket pays for the doubling, so the ticket count goes from 1 to 0.
        Assert.Equal(coin + 2 * reward, GameDataManager.coin);

        ads.Clear();
        UIManager.Instance.TurnOnPopup(PopupType.LuckyBoxReward);
        int luckyReward = PopupLuckyBoxReward.rewardCoin;
        Launch.Run("tap PopupLuckyBoxReward.OnClickAd", "wait 3");
        // With no ticket left, the LuckyBox doubling uses an ad, which is reported as
        // TimeDoubleCoin.
        Assert.Equal(new[] { "rewarded TimeDoubleCoin: watched" }, ads);
        Assert.Equal(coin + 2 * reward + 2 * luckyReward, GameDataManager.coin);
        Assert.Null(UIManager.Instance.currentPopup);
    }
}
