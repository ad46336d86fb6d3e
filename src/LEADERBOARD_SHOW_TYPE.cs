/// <summary>
/// Which leaderboard view to open: the game's own board or the list of all boards.
/// </summary>
public enum LEADERBOARD_SHOW_TYPE
{
    SPECIFIC,
    ALL
}
