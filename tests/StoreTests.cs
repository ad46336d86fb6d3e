/*
 * Drives the game through scripted commands to check the shop: the store prices on the shop and
 * ticket popup, that an unpaid purchase leaves the wallet and purchase flags alone, and that a
 * paid one credits coins or tickets and reports the payment. Open starts a fresh game with an
 * empty heard list and closes the first popup. Paid runs commands with a report listener and the
 * pay-next-purchase hook switched on, and removes both afterwards. Open must run before Paid,
 * since Paid writes into the list that Open creates.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Holds "service text" lines heard during Paid; Open replaces it, so nothing carries over from
    /// earlier tests.
    /// </summary>
    static List<string> heard;

    static void Open()
    {
        heard = new List<string>();
        Launch.Start();
        // The PopupGdpr popup is closed first so that later taps reach the lobby and shop.
        Launch.Run("wait 2", "tap PopupGdpr.OnClickClose");
    }

    static string Paid(params string[] commands)
    {
        System.Action<string, string> hear = (service, text) => heard.Add(service + " " + text);
        Report.Received += hear;
        StoreTestHooks.PayNextPurchase = true;
        // The finally block removes the listener and clears the flag even if a command throws, so
        // the next purchase in another test is not paid.
        try { return Launch.Run(commands); } finally { Report.Received -= hear; StoreTestHooks.PayNextPurchase = false; }
    }

    static GameObject Blocker { get { return EffectManager.Instance.purchaseBloker; } }

    [Fact]
    public void TheShopShowsTheStorePricesAndAnUnpaidPurchaseLeavesTheWallet()
    {
        Open();
        string screen = Launch.Run("tap ShopButton", "show");
        Assert.Contains("ShopPanel.OnClickProduct1: $4.99", screen);
        Assert.Contains("ShopPanel.OnClickProduct2: $0.99", screen);
        Assert.Contains("ShopPanel.OnClickProduct4: $9.99", screen);

        bool blockerDuringPurchase = false;
        // The |= latches true once any store report arrives while the blocker is active; a later
        // report with the blocker off cannot reset it.
        System.Action<string, string> hear = (service, text) => blockerDuringPurchase |= service == "store" && Blocker.activeSelf;
        Report.Received += hear;
        screen = Launch.Run("tap ShopPanel.OnClickProduct2", "wait 3", "show");
        Report.Received -= hear;

        Assert.True(blockerDuringPurchase);
        Assert.False(Blocker.activeSelf);
        Assert.False(GamePlayManager.purchaseComplete);
        // Coin stays at the starting 300 and tickets at 0, since the purchase was never paid.
        Assert.Contains("wallet: coin 300, ticket 0,", screen);
    }

    [Fact]
    public void APaidCoinPackCreditsItsCoinsAndReportsThePayment()
    {
        Open();
        string screen = Paid("tap ShopButton", "tap ShopPanel.OnClickProduct2", "wait 3", "show");

        // The starting 300 coins plus the pack's 50000 give 50300.
        Assert.Contains("wallet: coin 50300, ticket 0,", screen);
        Assert.False(Blocker.activeSelf);
        Assert.True(GamePlayManager.purchaseComplete);
        Assert.False(GameDataManager.isTicketPurchased);
        // The payment body carries the price as the string "0.99", matching the $0.99 shown on the
        // button.
        Assert.Contains(heard, l => l.StartsWith("http POST") && l.Contains("/payment") && l.Contains("\"price\":\"0.99\"") && l.Contains("gum_coin_1"));
        Assert.DoesNotContain(heard, l => l.Contains("TICKET_EARNED"));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void TheTicketPackagePopupShowsItsPriceAndBuysItsTickets()
    {
        Open();
        string screen = Launch.Run("tap CheatButton.OnClickCheat3", "show");
        Assert.Contains("popup: PopupAdPassTicket", screen);
        Assert.Contains("countText: 200", screen);
        // The popup shows 19.96USD, twice the 9.98USD charge, beside the smaller actual price.
        Assert.Contains("priceText: 19.96USD | <size=90>9.98USD</size>", screen);

        screen = Paid("tap PopupAdPassTicket", "wait 3", "show");
        Assert.Contains("wallet: coin 300, ticket 200,", screen);
        Assert.True(GameDataManager.isTicketPurchased);
        Assert.Contains(heard, l => l.Contains("TICKET_EARNED") && l.Contains("HOW_MANY_TICKETS=200"));
        Assert.Contains(heard, l => l.Contains("/payment") && l.Contains("\"price\":\"9.98\""));
    }

    [Fact]
    public void TheTicketSaleButtonOpensThePopupWithTheStorePrice()
    {
        Open();
        string screen = Launch.Run("tap TicketMachineButton", "wait 1", "tap TicketSaleButton", "show");
        Assert.Contains("popup: PopupAdPassTicket", screen);
        // Opened from TicketSaleButton, the same popup shows the store-formatted price $4.98
        // instead.
        Assert.Contains("priceText: $4.98", screen);
    }
}
