/// <summary>
/// The screen UIManager.TurnOnPanel shows.
/// </summary>
public enum PanelState
{
    Lobby,
    Result,
    Game
}
