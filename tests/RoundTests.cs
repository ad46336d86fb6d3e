/*
 * Plays rounds through commands: start, a touch held 1.2 s and released to launch the gum, then
 * waits until the reward popup or the result panel, tapping boost whenever the boost tutorial
 * freezes time. The helpers build on each other: Lobby prepares a new player, Fly launches an
 * auto-aimed shot, FallAfterBoost adds a step-3 boost and waits for the ejection button. Other
 * tests set GameDataManager fields directly to reach a state, then check the paid reward, boost
 * steps and gauge, ejection costs, bird kind choice by grid ranges and the caught-bird counts on
 * the result.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// A new player's lobby, the GDPR notice closed.
    /// </summary>
    internal static void Lobby()
    {
        Launch.Start();
        Launch.Run("wait 2", "tap PopupGdpr.OnClickClose");
    }

    /// <summary>
    /// StartButton, a touch held 1.2 s and released; the flight runs (past the boost tutorial when it stops the game)
    /// until the reward popup opens. Returns the screen then.
    /// </summary>
    internal static string PlayRound()
    {
        // Starts the round and holds a touch for 1.2 s before releasing it, which launches the
        // gum.
        Launch.Run("tap StartButton", "wait 1.5", "press", "wait 1.2", "release");
        // The boost tutorial sets timeScale to 0, so without the tap the waits would never advance
        // the flight; the 120-pass cap keeps a round that never ends from hanging the test.
        for (int i = 0; i < 120 && UIManager.Instance.currentPopup == null; i++)
        {
            Launch.Run(UIManager.Instance.tutorialBoost.activeInHierarchy ? "tap BoostButton" : "wait 1");
        }
        return Launch.Run("show");
    }

    /// <summary>
    /// An aimed shot (auto aim: 45 degrees, full power) 1.5 s into its flight.
    /// </summary>
    internal static Rigidbody2D Fly()
    {
        // With auto aim on, the shot's angle and power do not depend on the touch; 1.5 s after
        // release the state must be Fly.
        Launch.Run("tap AimingCheatButton", "tap StartButton", "wait 1.5", "press", "wait 1.2", "release", "wait 1.5");
        Assert.Equal(PlayerState.Fly, GamePlayManager.currentPlayState);
        return GamePlayManager.Instance.bulletGum.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Boosts at step 3 (the gauge filled as by caught birds) and runs until the gum falls where the ejection button lights.
    /// </summary>
    internal static void FallAfterBoost()
    {
        Fly();
        // Marks the boost tutorial as seen so a full gauge does not stop time with it.
        GameDataManager.boostTutorialShown = 1;
        // GetBoostCount(3) is the gauge count for step 3; the 0.1 s wait lets the boost button
        // appear before the tap.
        GameDataManager.birdCountForBoost = GameUtils.GetBoostCount(3);
        Launch.Run("wait 0.1", "tap BoostButton");
        // Up to 60 half-second waits, 30 s in all; the assert then fails the test if the button
        // never lit.
        for (int i = 0; i < 60 && !EmergencyEjectionButton.isButtonEnable; i++)
        {
            Launch.Run("wait 0.5");
        }
        Assert.True(EmergencyEjectionButton.isButtonEnable);
    }

    [Fact]
    public void ARoundPaysItsRewardIntoTheWallet()
    {
        Lobby();
        long coin = GameDataManager.coin;

        string screen = PlayRound();
        // The popup's static rewardCoin is the amount the wallet must grow by after Get.
        int reward = PopupGameReward.rewardCoin;
        Assert.Contains("popup: PopupGameReward", screen);
        Assert.Contains("bonusCoinText: " + GameUtils.GetThousandCommaText(reward), screen);
        Assert.Contains("distanceCoinDetailText: ", screen);
        Assert.Contains("birdCoinText: ", screen);
        Assert.Contains("inCoinText: ", screen);
        Assert.True(reward > 0);
        // Each detached bird is counted once across the per-kind totals.
        Assert.Equal(GamePlayManager.Instance.detachedBirdList.Count, UIManager.Instance.catchedBirdCounts.Sum());

        // After Get and 5 s the round is paid, counted as the first play, and the lobby is back
        // with PopupInfo on top.
        screen = Launch.Run("tap PopupGameReward.OnClickGet", "wait 5", "show");
        Assert.Equal(coin + reward, GameDataManager.coin);
        Assert.Equal(1, GameDataManager.totalPlayCount);
        Assert.Equal(PanelState.Lobby, UIManager.currentPanelState);
        Assert.Contains("popup: PopupInfo", screen);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    /// <summary>
    /// The player comes back to the app thirteen hours after the last coin bonus.
    /// </summary>
    static void ComeBackAfterThirteenHours()
    {
        // Init re-reads the rewritten tick, and the pause and resume pair runs the return path as
        // a backgrounded app would.
        MachineTests.SetCoinBonusBack(13 * 60 * 60);
        TimeManager.Instance.Init();
        Launch.Run("pause", "resume", "wait 0.1");
    }

    [Fact]
    public void ATimeAwayRewardOnTheResultScreenHoldsUpNeitherTheGameRewardNorTheLobby()
    {
        Lobby();
        Launch.Run("tap StartButton", "wait 1.5", "press", "wait 1.2", "release");
        // Up to 240 half-second steps to reach the result panel, tapping through the boost
        // tutorial if it appears.
        for (int i = 0; i < 240 && UIManager.currentPanelState != PanelState.Result; i++)
        {
            Launch.Run(UIManager.Instance.tutorialBoost.activeInHierarchy ? "tap BoostButton" : "wait 0.5");
        }

        // Back while the birds are counted: the game reward opens once the time-away reward is taken.
        ComeBackAfterThirteenHours();
        // The time-away popup comes first; the game reward waits until it is collected and then
        // opens within a second.
        Assert.Contains("popup: PopupReward", Launch.Run("wait 15", "show"));
        Assert.Contains("popup: PopupGameReward", Launch.Run("tap PopupReward.OnClickGet", "wait 1", "show"));

        // Back between the game reward's Get and the lobby: the lobby's popups still open.
        Launch.Run("tap PopupGameReward.OnClickGet");
        // This return lands after the game reward's Get and before the lobby; PopupInfo must still
        // open five seconds later.
        ComeBackAfterThirteenHours();
        Assert.Contains("popup: PopupInfo", Launch.Run("wait 5", "show"));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void TheBoostButtonComesWithAGaugeStepAndStartsThatStep()
    {
        Lobby();
        BulletGum gum = Fly().GetComponent<BulletGum>();
        // With an empty gauge the boost button is not on screen, so the tap's reply reports it
        // missing.
        GameDataManager.birdCountForBoost = 0;
        Assert.Contains("nothing named BoostButton", Launch.Run("wait 0.1", "tap BoostButton"));

        // Reaching step 1 for the first time shows the boost tutorial and stops time.
        GameDataManager.birdCountForBoost = GameUtils.GetBoostCount(1);
        Launch.Run("wait 0.1");
        Assert.True(UIManager.Instance.tutorialBoost.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        // The tap restarts time, shows the step-1 effect, counts one boost use and empties the
        // gauge.
        Launch.Run("tap BoostButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(gum.effBooster1.activeSelf);
        Assert.Equal(1, AppEventManager.m_TempBox.countBoostUsed);
        Assert.Equal(0, GameDataManager.birdCountForBoost);

        // The U key is a cheat input; after it cheatBoostStep reads 2.
        Launch.Run("key U");
        Assert.Equal(2, BulletGum.cheatBoostStep);
    }

    [Fact]
    public void EmergencyEjectionSpendsABatteryAndATicket()
    {
        Lobby();
        // One ticket before the flight, so the ejection's cost takes the wallet to exactly 0.
        GameDataManager.totalPlayCount = 2;
        GameDataManager.ticket = 1;
        FallAfterBoost();
        Rigidbody2D gum = GamePlayManager.Instance.bulletGum.GetComponent<Rigidbody2D>();

        // Ejection takes the ticket, leaves 2 batteries, hides battery icon 2 and sends the gum
        // upward (positive y velocity).
        Launch.Run("tap EmergencyEjectionButton", "wait 0.1");
        Assert.Equal(0, GameDataManager.ticket);
        Assert.Equal(2, GameDataManager.batteryCount);
        Assert.Equal(1, GameDataManager.ejectionUsedCount);
        Assert.False(UIManager.Instance.ejectionBatteryObjs[2].activeSelf);
        Assert.True(gum.velocity.y > 0f);
    }

    [Fact]
    public void BoostStepsFollowTheGaugeAndTheScaleLevel()
    {
        Launch.Start();
        // Only table lookups are tested, so a started scene is enough without the lobby.
        int step1 = GameUtils.GetBoostCount(1), step2 = GameUtils.GetBoostCount(2), step3 = GameUtils.GetBoostCount(3);
        Assert.True(0 < step1 && step1 < step2 && step2 < step3);

        // Counts just below and at each threshold: step1-1 gives 0, step1 gives 1, step2-1 stays
        // 1, step2 gives 2, and step3 or twice it gives 3, the top step.
        int[] counts = { step1 - 1, step1, step2 - 1, step2, step3, step3 * 2 };
        int[] steps = { 0, 1, 1, 2, 3, 3 };
        for (int i = 0; i < counts.Length; i++)
        {
            GameDataManager.birdCountForBoost = counts[i];
            Assert.Equal(steps[i], GameUtils.GetBoostStep());
        }
        // The gauge is at step3*2 after the loop, past the top step, and the ratio reads 1.
        Assert.Equal(1f, GameUtils.GetBoostRatio());

        // Raising the level at index 0 to 5 lowers the count needed for step 3.
        GameDataManager.upgradeLevels[0] = 5;
        Assert.True(GameUtils.GetBoostCount(3) < step3);
    }

    [Fact]
    public void ASliceHoldsItsManualKindOrTheBirdsWhoseGridHoldsIt()
    {
        Launch.Start();
        // Object table rows by kind, used to check each kind's grid ranges.
        Dictionary<int, JsonTableObjects> rows = DataManager.Instance.DBDatas.dicObjects;

        // Slice (10, 0) has no manual kind; (10, 1) has the spring, and its kind list is then only
        // the spring.
        Assert.Equal(0, GameUtils.CheckManualBirdSet(10, 0));
        Assert.Equal(GameUtils.springKind, GameUtils.CheckManualBirdSet(10, 1));
        Assert.Equal(new List<int> { GameUtils.springKind }, GameUtils.GetObjectKindList(10, 1, GameUtils.springKind));
        Assert.Empty(GameUtils.GetObjectKindList(2, 1, 0));

        // For (30, 2) the list must hold exactly the kinds 1 to 25 whose X range contains 30 and Y
        // range contains 2, never the two weight kinds; the last assertion proves no matching kind
        // is left out.
        List<int> kinds = GameUtils.GetObjectKindList(30, 2, 0);
        Assert.Contains(1, kinds);
        Assert.DoesNotContain(GameUtils.weightKind, kinds);
        Assert.DoesNotContain(GameUtils.heavyWeightKind, kinds);
        Assert.All(kinds, k => Assert.True(rows[k].MinGridCountX <= 30 && 30 <= rows[k].MaxGridCountX && rows[k].MinGridCountY <= 2 && 2 <= rows[k].MaxGridCountY));
        Assert.All(Enumerable.Range(1, 25).Except(kinds).Where(k => k != GameUtils.weightKind && k != GameUtils.heavyWeightKind),
            k => Assert.False(rows[k].MinGridCountX <= 30 && 30 <= rows[k].MaxGridCountX && rows[k].MinGridCountY <= 2 && 2 <= rows[k].MaxGridCountY));
    }

    [Fact]
    public void TheResultCountsCaughtBirdsAndAnnouncesAtMostThreeNewKinds()
    {
        Launch.Start();
        List<GameObject> caught = GamePlayManager.Instance.detachedBirdList;
        // birdIndex n goes to catchedBirdCounts[n-1]: the two birds of index 1 make slot 0 read 2,
        // index 3 makes slot 2 read 1.
        foreach (int index in new[] { 1, 1, 3, 5, 7 })
        {
            GameObject bird = new GameObject("Bird");
            bird.AddComponent<Bird>().birdIndex = index;
            caught.Add(bird);
        }

        Assert.Equal(5, UIManager.Instance.CountCatchedBirds());
        Assert.Equal(2, UIManager.Instance.catchedBirdCounts[0]);
        Assert.Equal(1, UIManager.Instance.catchedBirdCounts[2]);
        // Four kinds are new but only three are announced at once; before that, slot 6 (index 7)
        // is not yet marked.
        Assert.Equal(3, UIManager.Instance.CountNoticeBird());
        Assert.Equal(0, GameDataManager.checkBirdNoticed[6]);
        // Announcing marks those kinds noticed, slot 6 among them, leaving one kind for a later
        // notice.
        UIManager.Instance.InstantiateNoticeBird();

        Assert.Equal(1, UIManager.Instance.CountNoticeBird());
        Assert.Equal(1, GameDataManager.checkBirdNoticed[6]);
    }
}
