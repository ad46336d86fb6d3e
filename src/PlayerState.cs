/// <summary>
/// The player's round state, from the lobby through chewing and aiming to the flight and landing.
/// </summary>
public enum PlayerState
{
    Lobby,
    BeforeGum,
    ChewingGum,
    Aiming,
    FireSlow,
    Fly,
    Destroy
}
