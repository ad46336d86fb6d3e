/*
 * Checks a first launch on an empty folder. After two seconds the lobby shows the starting wallet,
 * power level 1 with its table price and the GDPR notice, with no engine exceptions. Once the
 * notice is closed, a second launch on the same folder shows no popup.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchShowsTheLobbyAndTheGdprNoticeOnce()
    {
        string folder = Launch.NewDataFolder();
        Launch.Start(folder);
        string screen = Launch.Run("wait 2", "show");

        Assert.Equal(PanelState.Lobby, UIManager.currentPanelState);
        Assert.Contains("wallet: coin 300, ticket 0, best 1 ft, levels 1/1/1, gum 0, sound on", screen);
        Assert.Contains("PowerButtonLevel: LV 1", screen);
        Assert.Contains("PowerButtonPrice: " + GameUtils.GetThousandCommaText(SpecDataManager.GetUpgradePrice(1)), screen);
        Assert.Contains("popup: PopupGdpr", screen);
        Assert.Equal(0, EngineLoop.ExceptionCount);

        Launch.Run("tap PopupGdpr.OnClickClose");
        Launch.Start(folder);
        Assert.Contains("popup: none", Launch.Run("wait 2", "show"));
    }
}
