/*
 * Covers the settings panel and sound, rating, ranking, language texts and cross promotion through
 * commands on a lobby. Received subscribes a handler to Report.Received only while the commands
 * run and returns one service's texts, one per line, so opened URLs and leaderboard calls can be
 * compared exactly. EffectsPlayed counts one-shot audio objects on each engine update during a
 * command. The language test resets LANGUAGE in finally so other tests get the default texts.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Settings and sound, ranking, rating, credit and exit, English and Korean texts, cross promotion.
/// </summary>
public class SettingsTests
{
    static void LaunchToLobby(string folder = null)
    {
        Launch.Start(folder);
        Launch.Run("wait 2", "tap PopupGdpr.OnClickClose");
    }

    /// <summary>Runs the commands; returns what the named service received meanwhile.</summary>
    static string Received(string service, params string[] commands)
    {
        // Wraps the commands in an action so both overloads share one subscription path.
        return Received(service, () => Launch.Run(commands));
    }

    static string Received(string service, Action run)
    {
        string got = string.Empty;
        // Texts of other services add nothing, leaving only the chosen service's lines.
        Action<string, string> received = (s, text) => got += s == service ? text + "\n" : "";
        Report.Received += received;
        try
        {
            run();
        }
        finally
        {
            Report.Received -= received;
        }
        return got;
    }

    /// <summary>The one-shot sound effects played while the command runs.</summary>
    static int EffectsPlayed(string command)
    {
        int played = 0;
        // Counts on every update, so one effect that lasts over several updates is counted each
        // time it is seen.
        Action count = () => played += EngineLoop.Objects.Count(o => o.name == "One shot audio");
        EngineLoop.Updating += count;
        try
        {
            Launch.Run(command);
        }
        finally
        {
            EngineLoop.Updating -= count;
        }
        return played;
    }

    [Fact]
    public void SoundOffSilencesEffectsAndMusicUntilTurnedOnAndIsSaved()
    {
        string folder = Launch.NewDataFolder();
        LaunchToLobby(folder);
        AudioSource music = BgmManager.Instance.audioSource;
        Assert.True(music.isPlaying);

        // Sound off sets the music volume to 0 and plays no effect on a tap, while the credit
        // popup still opens.
        Assert.Contains("sound off", Launch.Run("tap SettingButton", "tap SoundToggleOff", "show"));
        Assert.Equal(0f, music.volume);
        Assert.Equal(0, EffectsPlayed("tap SettingCreditButton"));
        Assert.Contains("popup: PopupCredit", Launch.Run("show"));
        Launch.Run("tap Popup.OnClickClose");

        // The toggles are one group: touching the one that is on changes nothing.
        Assert.Contains("sound off", Launch.Run("tap SoundToggleOff", "show"));

        // On again: volume 1 and exactly one effect for the same tap.
        Assert.Contains("sound on", Launch.Run("tap SoundToggleOn", "show"));
        Assert.Equal(1f, music.volume);
        Assert.Equal(1, EffectsPlayed("tap SettingCreditButton"));
        Launch.Run("tap Popup.OnClickClose");

        // Exit requests quit, and the relaunch reads sound off back from the saved data.
        Launch.Run("tap SoundToggleOff", "tap SettingExitButton");
        Assert.True(EngineLoop.QuitRequested);
        Launch.Start(folder);
        Assert.Contains("sound off", Launch.Run("wait 1", "show"));
        Assert.Equal(0f, BgmManager.Instance.audioSource.volume);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void RatingStoresRatingShownAndOpensTheStore()
    {
        LaunchToLobby();
        // RATING_SHOWN starts false for a new player; the settings rating button opens a store URL
        // and sets it.
        Assert.False(ObscuredPrefs.GetBool("RATING_SHOWN", false));
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Received("url", "tap SettingButton", "tap SettingRatingButton"));
        Assert.True(ObscuredPrefs.GetBool("RATING_SHOWN", false));

        // Reset so the popup path is checked on its own: its rating button also opens a URL, sets
        // the flag and closes the popup.
        ObscuredPrefs.SetBool("RATING_SHOWN", false);
        Launch.Run("tap SettingBackButton");
        UIManager.Instance.TurnOnPopup(PopupType.Rating);
        Assert.NotEmpty(Received("url", "tap PopupRating.OnClickRating"));
        Assert.True(ObscuredPrefs.GetBool("RATING_SHOWN", false));
        Assert.Null(UIManager.Instance.currentPopup);
    }

    [Fact]
    public void RankingShowsTheBoardAndEachRoundReportsTheBestDistance()
    {
        LaunchToLobby();
        // Opening ranking signs in, reports the current best of 1 and shows the board.
        string board = Received("leaderboard", "tap RankingButton");
        Assert.True(Social.localUser.authenticated);
        Assert.EndsWith("report 1 to leaderboard_best_distance\nshow\n", board);

        board = Received("leaderboard", () => RoundTests.PlayRound());
        Assert.Equal(PanelState.Result, UIManager.currentPanelState);
        // The reported best is highDistance times the table's ConstantFeetPerUnity, cast to long,
        // and a round sends exactly one report.
        long best = (long)(GameDataManager.highDistance * DataManager.Instance.DBDatas.header.ConstantFeetPerUnity);
        Assert.True(best > 1);
        Assert.Equal("report " + best + " to leaderboard_best_distance\n", board);
    }

    [Theory]
    [InlineData("Korean", "민트 껌", "기본 맛. 보너스 없음.", "남은 시간", "티켓 팩")]
    [InlineData("French", "Mint Gum", "A classic taste. No bonus.", "Opens in", "Ticket Pack")]
    public void SystemLanguageChoosesTheTexts(string language, string name, string desc, string remain, string label)
    {
        // Korean gets the Korean texts and French gets the English ones; the remaining-time label
        // is followed by a space before the time.
        Settings.Set("LANGUAGE", language);
        try
        {
            LaunchToLobby();
            string gums = Launch.Run("tap GumButton", "show");
            Assert.Contains("nameText: " + name, gums);
            Assert.Contains("descText: " + desc, gums);
            Assert.Contains("getButtonText: " + remain + " ", Launch.Run("tap GumPanelBackButton", "tap LuckyBoxButton", "show"));
            Assert.Contains("TicketSaleLabel: " + label, Launch.Run("tap PopupLuckyBox.OnClickClose", "tap TicketMachineButton", "show"));
        }
        finally
        {
            Settings.Set("LANGUAGE", null);
        }
    }

    [Fact]
    public void CrossPromotionShowsTheBannerAndOpensTheTargetApp()
    {
        LaunchToLobby();
        Launch.Run("tap LobbyIconCrossPromotion.OnPressButtonCrossPromotion");
        Assert.Equal("PopupCrossPromotion(Clone)", UIManager.Instance.currentPopup.name);
        // The popup's banner shows the very texture object held as CM_main's large banner, and its
        // button opens TargetAppUrl.
        Assert.Same(CM_main.instance.CM_LageBanner, UIManager.Instance.currentPopup.GetComponentInChildren<CrossPromotionImage>().ImageBanner.texture);
        Assert.Equal(CM_main.instance.TargetAppUrl + "\n", Received("url", "tap CrossPromotionButton"));
    }
}
