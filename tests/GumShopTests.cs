/*
 * xUnit tests drive the gum shop through the Launch script runner. Each test starts the game and
 * closes the PopupGdpr popup. It then taps the money cheat if it wants a rich wallet and opens the
 * gum panel. Further scripted taps follow. Each test then checks the coins, the owned, ad-count
 * and equipped gum data in GameDataManager, each GumItem's state, the screen text from "show", and
 * the service reports heard on Report.Received.
 */
using System.Collections.Generic;
using AdNetwork;
using StandIn;
using UnityEngine;
using Xunit;

public class GumShopTests
{
    /// <summary>
    /// The handler is attached only while act runs and is removed in finally, so a failing step
    /// does not leave it listening for later tests. Each heard report becomes the service name, a
    /// space, then the text.
    /// </summary>
    static List<string> Heard(System.Action act)
    {
        List<string> lines = new List<string>();
        System.Action<string, string> hear = (service, text) => lines.Add(service + " " + text);
        Report.Received += hear;
        try { act(); } finally { Report.Received -= hear; }
        return lines;
    }

    /// <summary>
    /// n counts from 1, so Item(2) is gumItems[1], the same gum as gumPossessArr[1] and
    /// gumEquipIndex 1.
    /// </summary>
    static GumItem Item(int n)
    {
        return UIManager.Instance.gumPanel.GetComponent<GumPanel>().gumItems[n - 1];
    }

    static void OpenShop(bool rich)
    {
        Launch.Start();
        // When rich is false, "wait 0" takes the cheat's place, so both scripts keep the same
        // steps.
        Launch.Run("wait 2", "tap PopupGdpr.OnClickClose", rich ? "tap MoneyCheatButton" : "wait 0", "tap GumButton");
    }

    [Fact]
    public void BuyingACoinGumThenTappingItAgainEquipsIt()
    {
        OpenShop(true);
        // The shop is drawn for a rich wallet that holds only the gum's price, so the buy leaves no coins for an upgrade.
        GameDataManager.coin = SpecDataManager.getGumPrice(1);
        long coin = GameDataManager.coin;
        string screen = Launch.Run("show");
        Assert.Contains("nameText: Strawberry Gum", screen);
        Assert.Contains("priceText: " + GameUtils.GetThousandCommaText(SpecDataManager.getGumPrice(1)), screen);
        Assert.Contains("stateText: Watch an ad", screen);

        Assert.Contains("ScaleButtonPriceOff", Launch.Run("tap GumItem 2", "show"));
        Assert.Equal(coin - SpecDataManager.getGumPrice(1), GameDataManager.coin);
        Assert.Equal(1, GameDataManager.gumPossessArr[1]);
        Assert.Equal(GumItemState.Possess, Item(2).state);

        // The second tap on an owned gum equips it. Gum index 1 is expected to show skin "gum_2"
        // and to report the change from type 0 to type 1.
        List<string> heard = Heard(() => screen = Launch.Run("tap GumItem 2", "show"));
        Assert.Equal(1, GameDataManager.gumEquipIndex);
        Assert.Equal(GumItemState.Equip, Item(2).state);
        Assert.Equal(GumItemState.Possess, Item(1).state);
        Assert.Equal("gum_2", GamePlayManager.Instance.skeletonAnimationPlayer.skeleton.Skin);
        Assert.Contains(heard, l => l.Contains("GUM_CHANGED") && l.Contains("GUM_TYPE_BEFORE=0 GUM_TYPE_NEW=1"));
        Assert.Contains("gum 1, sound", screen);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void AGumTooDearAndTheEquippedGumDoNothing()
    {
        OpenShop(false);
        Assert.True(GameDataManager.coin < SpecDataManager.getGumPrice(1));
        Assert.Equal(GumItemState.Inactive, Item(2).state);
        Assert.Contains("stateText: Not enough coins", Launch.Run("show"));

        List<string> heard = Heard(() => Launch.Run("tap GumItem 2", "tap GumItem 1"));
        // 300 is the coin count a wallet without the cheat is expected to hold, so neither tap may
        // have spent anything.
        Assert.Equal(300, GameDataManager.coin);
        Assert.Equal(0, GameDataManager.gumPossessArr[1]);
        Assert.Equal(0, GameDataManager.gumEquipIndex);
        Assert.DoesNotContain(heard, l => l.Contains("GUM_CHANGED"));
    }

    [Fact]
    public void AnAdGumCountsDownOnlyForWatchedAdsAndIsOwnedAtZero()
    {
        OpenShop(false);
        int ads = GameDataManager.gumAdRemainCountArr[2];
        Assert.Equal(GumItemState.Active, Item(3).state);

        // Only this first tap sees a skipped ad, and it must not count down. The loop then makes
        // ads - 1 watched taps, leaving 1. For example, with 5 ads, 4 taps leave 1 and the last
        // tap reaches 0.
        Ads.NextResult = AdResult.Skipped;
        Launch.Run("tap GumItem 3");
        Assert.Equal(ads, GameDataManager.gumAdRemainCountArr[2]);

        for (int i = 1; i < ads; i++)
        {
            Launch.Run("tap GumItem 3");
        }
        Assert.Contains("adCountText: 1", Launch.Run("show"));
        Assert.Equal(GumItemState.Active, Item(3).state);

        Launch.Run("tap GumItem 3");
        Assert.Equal(0, GameDataManager.gumAdRemainCountArr[2]);
        Assert.Equal(GumItemState.Possess, Item(3).state);
        Assert.Equal(0, GameDataManager.gumEquipIndex);
        Assert.Equal(300, GameDataManager.coin);
    }

    [Fact]
    public void TheNewMarkShowsOnlyWhileAGumCanBeHad()
    {
        OpenShop(false);
        GameObject mark = UIManager.Instance.refreshNewGumIcon.newMark;
        Assert.True(mark.activeSelf);

        // These are the gums marked as owned so that, with only the starting coins, the test
        // expects no gum left to be had and the mark to hide.
        foreach (int ad in new[] { 2, 4, 6, 8, 10, 14, 15, 16, 17 })
        {
            GameDataManager.gumPossessArr[ad] = 1;
        }
        UIManager.Instance.RefreshGumIcon();
        Assert.False(mark.activeSelf);

        // Leaving the panel and taking the cheat money is expected to make a coin gum affordable
        // again, so the mark returns after the refresh.
        Launch.Run("tap GumPanelBackButton", "tap MoneyCheatButton");
        UIManager.Instance.RefreshGumIcon();
        Assert.True(mark.activeSelf);
    }
}
