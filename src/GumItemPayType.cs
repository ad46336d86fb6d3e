/// <summary>
/// How a gum is unlocked.
/// </summary>
public enum GumItemPayType
{
    Coin,
    Ad
}
