/// <summary>
/// Which leaderboard view to open: the game's own board.
/// </summary>
public enum LEADERBOARD_SHOW_TYPE
{
    SPECIFIC
}
