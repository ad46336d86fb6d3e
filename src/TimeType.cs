/// <summary>
/// Timers kept by TimeManager.
/// </summary>
public enum TimeType
{
    CoinBonus
}
