/// <summary>
/// How an upgrade button is paid: None forces a redraw, AdDisconnected is the ad offer while no
/// ad can be shown.
/// </summary>
public enum UpgradePayType
{
    None,
    Coin,
    Ad,
    AdDisconnected
}
