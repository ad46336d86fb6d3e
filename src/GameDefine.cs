/// <summary>
/// Fixed layout and feature switches of the game.
/// </summary>
public static class GameDefine
{
    /// <summary>
    /// Birds per column in a map slice's grid.
    /// </summary>
    public const int maxLineInColumn = 5;

    /// <summary>
    /// Lets moving birds drift while the gum flies.
    /// </summary>
    public static bool enableBirdMove = true;
}
