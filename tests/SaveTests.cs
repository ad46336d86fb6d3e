/*
 * Checks what survives a relaunch on the same data folder and what the notifications service is
 * told. The constructor subscribes Note to Report.Received and Dispose removes it; xUnit builds
 * one instance per test, so each test's list holds only its own notification texts. Relaunch
 * rebuilds the scene on a folder and returns the screen after a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Save and restore, reminders, cheats: through the start's scene, no server.</summary>
public class SaveTests : IDisposable
{
    readonly List<string> notifications = new List<string>();

    public SaveTests()
    {
        Report.Received += Note;
    }

    public void Dispose()
    {
        Report.Received -= Note;
    }

    void Note(string service, string text)
    {
        if (service == "notifications") notifications.Add(text);
    }

    static string Relaunch(string folder)
    {
        Launch.Start(folder);
        return Launch.Run("wait 1", "show");
    }

    [Fact]
    public void AWalletChangedAndQuitIsKeptByTheNextLaunch()
    {
        string folder = Launch.NewDataFolder();
        Launch.Start(folder);
        // The money cheat takes the starting 300 to 10300; quit must have saved it.
        Launch.Run("wait 1", "tap PopupGdpr.OnClickClose", "tap MoneyCheatButton", "quit");

        Assert.Contains("wallet: coin 10300,", Relaunch(folder));
    }

    [Fact]
    public void PausingSavesSoAnAppKilledInTheBackgroundKeepsTheWallet()
    {
        string folder = Launch.NewDataFolder();
        Launch.Start(folder);
        // Only pause, no quit: the save must already happen on pause for the relaunch to see
        // 10300.
        Launch.Run("wait 1", "tap PopupGdpr.OnClickClose", "tap MoneyCheatButton", "pause");

        Assert.Contains("wallet: coin 10300,", Relaunch(folder));
    }

    [Fact]
    public void LosingFocusSchedulesTheRemindersAndComingBackCancelsThem()
    {
        Launch.Start();
        Launch.Run("wait 1");
        // Cleared after start so only the pause's texts are checked.
        notifications.Clear();

        Launch.Run("pause");
        // Pause first cancels everything, then schedules three reminders at 43200, 86400 and
        // 129600 s and a lucky box one; the Substring keeps the text from " in " to the first
        // colon, such as " in 43200 s".
        Assert.Equal("cancel all", notifications[0]);
        Assert.Equal(new[] { " in 43200 s", " in 86400 s", " in 129600 s" },
            notifications.Skip(1).Take(3).Select(n => n.Substring(n.IndexOf(" in "), n.IndexOf(':') - n.IndexOf(" in "))));
        Assert.Contains("lucky box", notifications[4]);

        notifications.Clear();
        Launch.Run("resume");
        Assert.Equal(new[] { "cancel all" }, notifications);
    }

    [Fact]
    public void QuittingWithTheLuckyBoxReadySchedulesNoLuckyBoxReminder()
    {
        string folder = Launch.NewDataFolder();
        // DATA is set first so the tick is written while this folder is the data folder.
        Settings.Set("DATA", folder);
        ObscuredPrefs.SetInt("CoinBonusTick", GameUtils.ConvertToTimestamp(DateTime.UtcNow.AddHours(-4)));
        Launch.Start(folder);
        Launch.Run("wait 1");
        notifications.Clear();

        Launch.Run("quit");
        // The box is four hours old and ready, so quit sends four texts, the five of a pause
        // without the lucky box one.
        Assert.Equal(4, notifications.Count);
        Assert.DoesNotContain(notifications, n => n.Contains("lucky box"));
    }

    [Fact]
    public void TheWipeCheatLeavesNoSaveAfterQuit()
    {
        string folder = Launch.NewDataFolder();
        Launch.Start(folder);
        // Wiping after the money cheat and then quitting leaves the relaunch with the starting 300
        // and the GDPR notice again.
        Launch.Run("wait 1", "tap PopupGdpr.OnClickClose", "tap MoneyCheatButton", "tap DeleteCheatButton", "quit");

        string screen = Relaunch(folder);
        Assert.Contains("wallet: coin 300,", screen);
        Assert.Contains("popup: PopupGdpr", screen);
    }

    [Fact]
    public void TheAimingCheatFiresAt45DegreesWithFullPower()
    {
        Launch.Start();
        Assert.Contains("Aminig Auto : True", Launch.Run("wait 1", "tap PopupGdpr.OnClickClose", "tap AimingCheatButton", "show"));
        Launch.Run("tap StartButton", "wait 2", "press", "wait 0.5", "release");
        // Steps single frames, up to 300, until the state is Fly, so the velocity is read right
        // after launch.
        for (int i = 0; i < 300 && GamePlayManager.currentPlayState != PlayerState.Fly; i++)
        {
            EngineLoop.Step();
        }

        Vector2 velocity = GamePlayManager.Instance.bulletGum.GetComponent<Rigidbody2D>().velocity;
        Assert.InRange(Math.Atan2(velocity.y, velocity.x) * 180 / Math.PI, 43, 47);
        // Full power is GetMaxPower times 1.7, compared exactly as a float.
        Assert.Equal(SpecDataManager.GetMaxPower() * 1.7f, GamePlayManager.firePower);
    }
}
