/*
 * Exercises the ticket machine, the lucky box and the time-away coin reward on a lobby reached
 * through tap and wait commands. Time is moved by rewriting the stored CoinBonusTick to an earlier
 * moment, then either relaunching on the same folder or re-initialising TimeManager and cycling
 * pause and resume. Analytics are captured through a Report.Received handler that is removed in
 * finally, so no later test inherits it. The spin weights are sampled by calling the private
 * picker through reflection under a seeded Unity random generator.
 */
using System;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Ticket machine, lucky box and the time-away reward.
/// </summary>
public class MachineTests
{
    /// <summary>
    /// Builds a fresh scene each call; with no folder a new empty one is used, so the GDPR notice
    /// opens and is closed here.
    /// </summary>
    static string LaunchToLobby(string folder = null)
    {
        Launch.Start(folder);
        return Launch.Run("wait 2", "tap PopupGdpr.OnClickClose");
    }

    /// <summary>The stored coin-bonus time, set that many seconds back.</summary>
    internal static void SetCoinBonusBack(int seconds)
    {
        // The tick is kept in seconds; subtracting 14400 (4*60*60) makes the stored bonus time
        // four hours old for the next launch or TimeManager.Init.
        ObscuredPrefs.SetInt("CoinBonusTick", GameUtils.ConvertToTimestamp(DateTime.UtcNow) - seconds);
    }

    [Fact]
    public void TwoSpinsPayTwoThenFiveTicketsAndLeavingSendsTheUsageEvent()
    {
        string analytics = string.Empty;
        // Only analytics texts are kept, one per line, so Contains can match an event name
        // together with its value.
        Action<string, string> received = (service, text) => analytics += service == "analytics" ? text + "\n" : "";
        Report.Received += received;
        try
        {
            LaunchToLobby();
            // The first spin pays 2 tickets into a wallet that starts at 0; the 10 s wait lets the
            // tickets be counted out before show.
            string first = Launch.Run("tap TicketMachineButton", "tap TicketMachineSpinButton", "wait 10", "show");
            Assert.Contains("getTicketText: 2", first);
            Assert.Contains("wallet: coin 300, ticket 2,", first);

            // The second spin pays 5, so the wallet holds 2 + 5 = 7 and a TICKET_EARNED event
            // carries 5.
            string second = Launch.Run("tap TicketMachineSpinButton", "wait 10", "show");
            Assert.Contains("getTicketText: 5", second);
            Assert.Contains("wallet: coin 300, ticket 7,", second);
            Assert.Contains("TICKET_EARNED value=5", analytics);

            // Leaving reports TICKET_MACHINE_USED with 2, the two spins made, and hides the panel.
            Launch.Run("tap TicketMachinePanelBackButton");
            Assert.Contains("TICKET_MACHINE_USED value=2", analytics);
            Assert.False(UIManager.Instance.ticketMachinePanel.activeSelf);
            Assert.Equal(0, EngineLoop.ExceptionCount);
        }
        finally
        {
            Report.Received -= received;
        }
    }

    [Fact]
    public void SpinButtonIsIgnoredUntilTheTicketsAreCountedOut()
    {
        LaunchToLobby();
        // A second tap half a second in, while tickets are still being counted, starts no spin:
        // the use count stays 1 and the tickets stay 2.
        Launch.Run("tap TicketMachineButton", "tap TicketMachineSpinButton", "wait 0.5", "tap TicketMachineSpinButton", "wait 10");

        Assert.Equal(1, GameDataManager.machineTotalUseCount);
        Assert.Equal(2, GameDataManager.ticket);
        // During a later spin the back button is off screen, so the tap's only reply is that it is
        // missing.
        Assert.Equal("nothing named TicketMachinePanelBackButton is on screen",
            Launch.Run("tap TicketMachineSpinButton", "wait 0.5", "tap TicketMachinePanelBackButton").Trim());
    }

    [Fact]
    public void LaterSpinsFollowTheWeights()
    {
        LaunchToLobby();
        TicketMachinePanel machine = UIManager.Instance.ticketMachinePanel.GetComponent<TicketMachinePanel>();
        // GetResultTicket is private; calling it directly lets 40000 picks run without taps or
        // waits.
        MethodInfo pick = typeof(TicketMachinePanel).GetMethod("GetResultTicket", BindingFlags.Instance | BindingFlags.NonPublic);
        // A use count of 3 puts the machine past the first spins, whose amounts the first test
        // fixes at 2 and 5.
        GameDataManager.machineTotalUseCount = 3;
        // A fixed seed makes the 40000 picks, and so the measured shares, the same on every run.
        UnityEngine.Random.InitState(8);

        const int picks = 40000;
        int[] results = Enumerable.Range(0, picks).Select(i => (int)pick.Invoke(machine, null)).ToArray();

        int[] amounts = { 1, 2, 3, 5, 10 };
        double[] shares = { 0.50, 0.35, 0.10, 0.03, 0.02 };
        Assert.All(results, r => Assert.Contains(r, amounts));
        for (int i = 0; i < amounts.Length; i++)
        {
            // Each share must lie within 0.006 of its weight; amount 1, for example, needs between
            // 19760 and 20240 of the 40000 picks.
            Assert.InRange(results.Count(r => r == amounts[i]) / (double)picks, shares[i] - 0.006, shares[i] + 0.006);
        }
    }

    [Fact]
    public void LuckyBoxPaysOnlyOnceThreeHoursHavePassed()
    {
        string folder = Launch.NewDataFolder();
        LaunchToLobby(folder);
        string running = Launch.Run("tap LuckyBoxButton", "wait 1", "tap PopupLuckyBox.OnClickGet", "show");
        // Just opened, the box counts down from three hours and a second may already have passed,
        // hence either pattern; Get while closed pays nothing and leaves the popup up.
        Assert.Matches("getButtonText: Opens in (03:00:00|02:59:5)", running);
        Assert.Contains("popup: PopupLuckyBox", running);
        Assert.Equal(300, GameDataManager.coin);

        // The player comes back four hours later: the box is open and no time-away reward covers it.
        SetCoinBonusBack(4 * 60 * 60);
        // Relaunches on the same folder so the rewritten tick is read at start.
        LaunchToLobby(folder);
        // The first show proves no time-away popup covers the lobby; Get on the open box then
        // closes its popup and opens the reward one.
        string open = Launch.Run("wait 1", "show", "tap LuckyBoxButton", "tap PopupLuckyBox.OnClickGet", "show");
        Assert.Contains("popup: none", open);
        Assert.Contains("remainTimeText: OPEN", open);
        Assert.Contains("popup: PopupLuckyBoxReward", open);

        int reward = PopupLuckyBoxReward.rewardCoin;
        // The reward must be k times GetTotalUpgradePrice for some k from 1 to 4.
        Assert.Contains(reward, Enumerable.Range(1, 4).Select(i => i * SpecDataManager.GetTotalUpgradePrice()));
        Assert.Contains("rewardDescText: You got " + GameUtils.GetThousandCommaText(reward) + " coins!", open);

        Launch.Run("tap PopupLuckyBoxReward.OnClickGet", "wait 3");
        Assert.Equal(300 + reward, GameDataManager.coin);
        // Collecting restarts the box at three hours (10800 s), allowing up to 10 s for the waits
        // already run.
        Assert.InRange(TimeManager.Instance.GetLuckyBoxRemainTime(), 3 * 60 * 60 - 10, 3 * 60 * 60);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void TimeAwayOpensTheRewardPopupAtLaunchAndOnReturn()
    {
        string folder = Launch.NewDataFolder();
        LaunchToLobby(folder);
        // A pause and resume with a fresh bonus time opens no reward.
        Assert.Contains("popup: none", Launch.Run("pause", "resume", "wait 1", "show"));

        // Thirteen hours back: the relaunch must open PopupReward showing GetRewardCoin.
        SetCoinBonusBack(13 * 60 * 60);
        LaunchToLobby(folder);
        string screen = Launch.Run("show");
        Assert.Contains("popup: PopupReward", screen);
        int reward = SpecDataManager.GetRewardCoin();
        Assert.Contains("bonusCoinText: " + reward, screen);

        Launch.Run("tap PopupReward.OnClickGet", "wait 3");
        Assert.Equal(300 + reward, GameDataManager.coin);
        // Collecting sets the coin bonus time to now, so the gap is at most ten seconds.
        Assert.InRange(TimeManager.Instance.GetGapTimeSec(TimeType.CoinBonus), 0, 10);

        // Away again, in the background this time.
        SetCoinBonusBack(13 * 60 * 60);
        // Re-initialised without relaunching, so this popup can only come from the pause and
        // resume.
        TimeManager.Instance.Init();
        Assert.Contains("popup: PopupReward", Launch.Run("pause", "resume", "wait 1", "show"));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
